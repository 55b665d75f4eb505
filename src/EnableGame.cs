/*
 * Provides a lazily created singleton accessor: an EnableGame already in the scene is reused,
 * otherwise one is created on a new GameObject kept alive with DontDestroyOnLoad.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class EnableGame : MonoBehaviour
{

	private static EnableGame instance;

	public static EnableGame Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType(typeof (EnableGame)) as EnableGame;
			}
			if(!instance)
			{
				GameObject container = new GameObject("EnableGame");
				instance = container.AddComponent(typeof (EnableGame)) as EnableGame;
				
				DontDestroyOnLoad(container);
			}
			
			return instance;
		}
	}
}//end class
