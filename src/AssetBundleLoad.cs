/*
 * Starts loading the configured scene through the loader found by tag and shows the first child as
 * a loading canvas. Every 0.2 seconds it checks the loader and hides the canvas once loading has
 * finished. The loop never ends, so it keeps hiding the canvas on each later check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleLoad : MonoBehaviour {

	public string SceneAssetBundle;
	public string SceneName;
	
	Transform m_Canvas;
	LoadScenes m_LoadScene;

	WaitForSeconds targetWait = new WaitForSeconds(0.2f);

	// Use this for initialization
	void Start () {
		m_LoadScene = GameObject.FindGameObjectWithTag("TAG_LOADER").GetComponent<LoadScenes>();

		m_LoadScene.sceneAssetBundle = SceneAssetBundle;
		m_LoadScene.sceneName = SceneName;
		m_LoadScene.RunLoadScene(SceneAssetBundle, SceneName, true);
		
		m_Canvas = transform.GetChild(0);
		m_Canvas.gameObject.SetActive(true);

		StartCoroutine("UpdateCoroutine");
	}

	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			yield return targetWait;

			if(m_LoadScene.m_IsFinishedLoading)
			{
				m_Canvas.gameObject.SetActive(false);
			}
		}
	}
}
