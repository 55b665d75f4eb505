using UnityEngine;

/// <summary>
/// Copies the target position every physics step, with no smoothing or rotation. It does nothing
/// while the target is null or destroyed.
/// </summary>
public class BuildCamera : MonoBehaviour
{
	public Transform m_Target;

	public void SetTarget(Transform target)
	{
		m_Target = target;
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		if(m_Target)
		{
			transform.position = m_Target.position;
		}
	}
}
