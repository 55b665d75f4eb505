using UnityEngine;

/// <summary>
/// Shows or hides the object tagged TAG_MINIMAP, starting from the state the map is in.
/// </summary>
public class MiniMap : MonoBehaviour {

	bool m_IsActive = false;
	Transform KGFMap;

	void Start ()
	{
		KGFMap = GameObject.FindGameObjectWithTag("TAG_MINIMAP").transform;
		m_IsActive = KGFMap.gameObject.activeSelf;
		
	}

	public void OnClickVisible()
	{
		m_IsActive = !m_IsActive;
		KGFMap.gameObject.SetActive(m_IsActive);
	}
}
