/*
 * Loading overlay that loads scenes asynchronously and shows progress and a tip in the system
 * language. Instance finds the object in the scene on first use. LoadScene(int) shows the canvas,
 * starts the load and runs LoadingProgress to update the percent and tip; StartButton lets the
 * loaded scene activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 운영방식
/// 
/// LoadScene을 하기전에 Loading 프리팹 오브젝트를 추가한다.
/// 
/// </summary>

public class Loading : MonoBehaviour {


	GameObject m_Canvas;
	Transform m_StartBtn;
	Text m_Text;
	Text m_TextTip;
	string m_strTip;
	public bool m_IsStop = true;

	/// <summary>
	/// Tip lists are indexed in parallel: RunLoadingImg picks an index from m_Tip's count, so each
	/// language list needs at least as many entries.
	/// </summary>
	public List<string> m_Tip = new List<string>();
	public List<string> m_TipEng = new List<string>();
	public List<string> m_TipChi = new List<string>();
	public List<string> m_TipJap = new List<string>();
	public static Loading m_Instance = null;
	public static Loading Instance
	{
		get
		{
			if( m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(Loading)) as Loading;
			}
			return m_Instance;
		}
	}
	public AsyncOperation m_Async {get;set;}
	void Start () {
		m_Canvas = transform.FindChild("Canvas").gameObject;
		m_Text = m_Canvas.transform.FindChild("Text").GetComponent<Text>();
		m_TextTip = m_Canvas.transform.FindChild("Text_Tip").GetComponent<Text>();
		m_StartBtn = m_Canvas.transform.FindChild("Button_Start");
		// The start button begins hidden.
		m_StartBtn.gameObject.SetActive(false);

		// Sets a default tip and a font per system language before any random tip is picked.
		if(GameDefine.SysLanguage == SystemLanguage.Korean)
		{
			m_TextTip.text = m_strTip = "모든 로딩은 처음에만 느립니다.";
		}
		else if(GameDefine.SysLanguage == SystemLanguage.Japanese)
		{
			m_TextTip.text = m_strTip = "すべてのロードは初回のみ遅い。";
			m_TextTip.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED",26);
		}
		else if(GameDefine.SysLanguage == SystemLanguage.Chinese)
		{
			m_TextTip.text = m_strTip = "所有加载缓慢仅在第一次。";
			m_TextTip.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED",26);
		}
		else
		{
			m_TextTip.text = m_strTip = "All loading is slow only the first time.";
			m_TextTip.font = Font.CreateDynamicFontFromOSFont("OptimusPrincepsSemiBold",26);
		}
		
	}
	
	public void RunLoadingImg()
	{
		m_Canvas.SetActive(true);
		// Random.Range with integers excludes the upper bound, so the index runs 0..Count-1.
		int index = Random.Range(0,m_Tip.Count);
		if(GameDefine.SysLanguage == SystemLanguage.Korean)
		{
			m_strTip = m_Tip[index];
		}
		else if(GameDefine.SysLanguage == SystemLanguage.Japanese)
		{
			m_strTip = m_TipJap[index];
			m_TextTip.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED",26);
		}
		else if(GameDefine.SysLanguage == SystemLanguage.Chinese)
		{
			m_strTip = m_TipChi[index];
			m_TextTip.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED",26);
		}
		else
		{
			m_strTip = m_TipEng[index];
			m_TextTip.font = Font.CreateDynamicFontFromOSFont("OptimusPrincepsSemiBold",26);
		}
	}

	/// <summary>
	/// Starts the load only: it neither shows the canvas nor runs the progress display.
	/// </summary>
	public void LoadScene(string sceneName)
	{
		m_Async = SceneManager.LoadSceneAsync(sceneName);
	}

	IEnumerator LoadingProgress()
	{
		while(m_Async.isDone == false)
		{
			float progress = m_Async.progress * 100.0f;
			int pRounded = Mathf.RoundToInt(progress);
			// Unity's async progress holds at 0.9 while scene activation is not allowed, so 90 or
			// more is shown as 100%; for example a raw 0.9 becomes 90 and displays "100%".
			if(pRounded >= 90)
			{
				m_Text.text  = "100%";
			}
			else
			{
				if(m_Text)
				{
					m_Text.text  = pRounded.ToString()+"%";
					
				}
				if(m_TextTip)
				{
					m_TextTip.text  = "Tip. " +m_strTip;
				}
			}
			// Yields once per frame until the load is done.
			yield return true;
		}
	}

	public void LoadScene(int sceneNumber)
	{
		m_Canvas.SetActive(true);
		m_Async = SceneManager.LoadSceneAsync(sceneNumber);
		StartCoroutine("LoadingProgress");
	}

	public void StartButton()
	{
		// Lets a load waiting at 90% finish and switch scenes.
		m_Async.allowSceneActivation = true;
	}
}
