/*
 * Compares a caller's version number with the static m_NewVersion and, on any mismatch, shows a
 * version-check panel found under the scene's Loading object. The other two methods open the app's
 * store page, and VersionUp also quits the application.
 */
using UnityEngine;
using System.Collections;

public class DalrovelVersion : MonoBehaviour 
{
	public static float m_NewVersion = 1.06f;
	public static GameObject m_UpdateWindow;
	private WaitForSeconds	targetWait = new WaitForSeconds(0.2f);

	private LoadScenes m_LoadScene;
	private bool m_Check;

	void Start()
	{
	}

	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			yield return targetWait;
		}
	}
	
	// 버전 체크
	public static bool VersionCheck(float curVer)
	{
		if(m_NewVersion != curVer)
		{
			// The panel is found once and cached in the static field, so later mismatches only
			// reactivate it.
			if(null == m_UpdateWindow)
			{
				Transform tr_Loading = GameObject.Find("Loading").transform;
				m_UpdateWindow = tr_Loading.FindChild("Canvas/Panel_VersionCheck").gameObject;
			}
			m_UpdateWindow.SetActive(true);
			return true;
		}
		return false;
	}

	// 버전 확인 버튼
	public void VersionUp()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.Alrivia.EscapeZombie");
		Application.Quit();
	}

	// 버전 업데이트
	public static void VersionUpdate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.Alrivia.EscapeZombie");
	}
}
