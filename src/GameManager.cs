/*
 * Runs one game scene. Awake spawns the player, wires the minimap, camera, timer and UI panels,
 * and starts a periodic survivor check. Start fills the inventory with equipped items and gives
 * each tracked character bullets and a knife. UI buttons toggle pause through Time.timeScale,
 * return to map select, and cycle the camera and control between the characters in m_ListTr.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.Cameras;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
	public int m_CameraID { get; set; }

	Transform m_Continue;
	/// <summary>
	/// Characters that the camera button cycles through and that DefaultSupply arms; CreatePlayer
	/// adds the spawned player first.
	/// </summary>
	public List<Transform> m_ListTr = new List<Transform>();

	bool m_FlagPlay = true;

	GameObject m_Player;
	PlayerController m_CtrPlayer;

	Timer m_Timer;
	AreaManager m_AreaMgr;
	AutoCam m_Camera;

	ControllerManager m_CtrlMgr;

	Transform m_Exit;

    Inventory m_Inven;

	KGFMapSystem m_Map;
	
	WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.CHECK_TIME);

    void Awake()
	{
		Application.targetFrameRate = 60; //갱신속도를 최대치로 올려준다(기본값 30)

		// CreatePlayer must run first because InitGame points the minimap and camera at m_Player.
		CreatePlayer();
		InitGame();

		StartCoroutine("UpdateCoroutine");

		Transform gameUI = GameObject.FindGameObjectWithTag("TAG_GAMEUI").transform;

		m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();
		m_Exit = gameUI.FindChild("Exit_Panel");

		m_CameraID = 0;
        m_Inven = GameObject.FindGameObjectWithTag("MainInventory").GetComponent<Inventory>();
    }//end awake


	
	/// <summary>
	/// Audio is paused on every press and unpaused only when resuming. A timeScale of 0 also stalls
	/// UpdateCoroutine, because WaitForSeconds uses scaled time.
	/// </summary>
	public void OnClickPlayandPause()
	{
		if(m_CtrlMgr.m_CurPlayer)
			m_CtrlMgr.m_CurPlayer.m_Audio.Pause();

		SoundMgr.Instance.ClickOption();
		m_FlagPlay = !m_FlagPlay;

		if(m_FlagPlay)
		{
			if(m_CtrlMgr.m_CurPlayer)
				m_CtrlMgr.m_CurPlayer.m_Audio.UnPause();
			Time.timeScale = 1f;
			m_Exit.gameObject.SetActive(false);
		}
		else
		{
			Time.timeScale = 0f;
			m_Exit.gameObject.SetActive(true);
		}

	}//end OnClickPlay

	public void OnClickExitYes()
	{
		SoundMgr.Instance.ClickOption();
		AutoFade.LoadLevel((int)GameDefine.eSceneID.eMapSelect, 0.5F, 0.5F, Color.black);
		// Restores normal time so that leaving from the pause panel does not carry a frozen
		// timeScale into the next scene.
		Time.timeScale = 1f;
	}

	public void OnClickExitNo()
	{
		SoundMgr.Instance.ClickOption();
		// Called while paused, the toggle resumes play and hides the exit panel before the audio
		// is restarted.
		OnClickPlayandPause();	

		if(m_CtrlMgr.m_CurPlayer)
			m_CtrlMgr.m_CurPlayer.m_Audio.Play();
	}
	
	void Start()
	{
		DefaultWeapon();

		AddWeaponToInven();

		DefaultSupply();
		
		AIAction.m_AlertZombieNum = 0;


	}//end start

    void DefaultWeapon()
    {
    }//end DefaultWeapon

    void AddWeaponToInven()
    {
		List<PlayerItemData> list = PlayerStats.Instance.m_InvenList;
		for(int i = 0; i < list.Count; i++)
		{
			PlayerItemData item = list[i];
			if(item.m_Equip)
			{
				m_Inven.addItemToInventory(item.m_ItemID);


            }
		}
    }
	
	void DefaultSupply()
	{
		for (int i = 0; i < m_ListTr.Count; i++)
		{
			Transform player = m_ListTr[i];
			
			WeaponMgr.Instance.SetRoot(player);
			WeaponMgr.Instance.AddBullet();
			WeaponMgr.Instance.AddKnife();

		}
	}

	public void ReStart()
	{
		m_CtrPlayer.Reset();
		DefaultSupply();
		m_AreaMgr.AddSuvivor();
	}

	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			yield return coroutingWait;

			// Repeats every CHECK_TIME seconds, showing the notice and continue panel again on
			// each check while no survivors remain.
			if(GameUI.Instance.m_Survivor <= 0)
			{
				GameUI.Instance.Notice("No survivors", 32);
				m_Continue.gameObject.SetActive(true);
			}
		}
		
	}//end Update

	//캐릭터를 생성한다.
	void CreatePlayer()
	{
		// Random.Range with int arguments excludes the maximum, so the spawn point is Point1,
		// Point2 or Point3.
		string point = "Point" + Random.Range(1, 4);
		Vector3 vPos = GameObject.Find(point).transform.position;
		m_Player = Instantiate(Resources.Load("EZPlayer"), vPos, Quaternion.identity) as GameObject;
		
		m_CtrPlayer = m_Player.GetComponent<PlayerController>();
		PlayerEventTrigger.Instance.m_PlayerCtlr = m_CtrPlayer;

		m_ListTr.Add(m_CtrPlayer.transform);
	}//end method


	void InitGame()
	{		
		GameObject map = GameObject.FindGameObjectWithTag("TAG_MINIMAP");
		if(map)
		{
			m_Map = map.GetComponent<KGFMapSystem>();
			m_Map.SetTarget(m_Player);	//맵에 플레이어 지정
			map.SetActive(true);		//맵 활성화
		}
		
		//씬에 있는 카메라에게 플레이어를 타겟으로 지정
		m_Camera = GameObject.Find("MultipurposeCameraRig").GetComponent<AutoCam>();
		m_Camera.SetTarget(m_Player.transform);
		
		//타이머를 셋트한다.
		Timer m_Timer = GameObject.Find("TimePanel").GetComponent<Timer>();
		m_Timer.m_CurTime  = 180f;

		Transform gameUI = GameObject.FindGameObjectWithTag("TAG_GAMEUI").transform;
		m_Continue = gameUI.FindChild("Continue_Panel");
		
		//데이터 관리 메니저를 찾아 참조를 연결해준다.
		m_AreaMgr = GameObject.FindGameObjectWithTag("TAG_AREAMANAGER").GetComponent<AreaManager>();
	}//end method
	
	public void OnClickHideOff()
	{
		SoundMgr.Instance.ClickSound();
		m_CtrPlayer.HideOff();

	}//end OnClickHideOff
	
	//카메라 전환 버튼
	public void OnClickCameraButton()
	{
		SoundMgr.Instance.ClickSound();

		// With two characters and m_CameraID 0: if the camera already follows the first, the index
		// becomes 1 and the second is targeted; otherwise the first is targeted and the index
		// advances to 1 for the next press.
		Transform tr = m_ListTr[m_CameraID];
		//같은놈이면 카운트를 증가시켜 준다
		if(m_Camera.Target == tr)
		{
			m_CameraID++;

			if(m_CameraID >= m_ListTr.Count)
				m_CameraID = 0;

			tr = m_ListTr[m_CameraID];
			m_Camera.SetTarget(tr);
			m_CtrlMgr.ChangePlayer(tr);
		}else
		{
			m_Camera.SetTarget(tr);
			m_CtrlMgr.ChangePlayer(tr);
			m_CameraID++;
			if(m_CameraID >= m_ListTr.Count)
				m_CameraID = 0;
		}
	}//end OnClickCameraButton
	

}//end class	
