/*
 * Keeps the in-game HUD counters for kills, alert, move count, money, survivors, zombies and two
 * material kinds, and writes each one into a UI Text under a tagged root that Awake finds. Each
 * Set method adds a signed change to its counter, clamps the result at zero and shows the new
 * value. Most Set methods call Awake themselves when m_IconRoot is still null. Notice, info and
 * reward messages go to components found under the Notice_Panel child. A coroutine started in
 * Awake counts down the kill timer that SetKills sets: it clears the kill flag in the last second
 * and turns the animator off when the timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class GameUI : MonoBehaviour 
{
#region VARIABLE	
	/// <summary>
	/// Running totals shown on the HUD. The Set methods change them by a delta and clamp them at
	/// zero, so callers pass changes, not absolute values.
	/// </summary>
	public int m_Electronics { get; set; }
	public int m_CraftVal { get; set; }
	public int m_Survivor { get; set; }
	public int m_Kills { get; set; }
	public int m_Money { get; set; }
	public int m_Alert { get; set; }
	public int m_MoveCount { get; set; }
	public int m_MaxMoveCount { get; set; }
	public int m_ZombieNum { get; set; }

	RewardNotice m_RewardUI;

	public Notice m_NoticeUI { get; set; } 		// 중앙 상단 알림창.
	public InfoNotice m_InfoUI { get; set; }	// 중앙 하단 인포창.
	Transform m_Waring;	

	Text m_KillsText;
	Animator m_KillsAni;	
	/// <summary>
	/// Seconds left before the kill display settles. SetKills sets it to 3 and UpdateCoroutine
	/// counts it down.
	/// </summary>
	float m_KillsTime;
	ResultBrige m_ResultBrige;
	
	Transform m_IconRoot;

	static GameUI m_Instance;

	/// <summary>
	/// One cached wait object is reused on every loop of UpdateCoroutine, so no new WaitForSeconds
	/// is allocated each tick.
	/// </summary>
	WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.UPDATE_TIME);	
#endregion

#region SET AND GET	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GameUI Instance
	{
		get
		{
			// The scene is searched first. A new GameObject carrying the component is created only
			// when no GameUI exists, and either result is cached in m_Instance.
			if(m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GameUI)) as GameUI;
			}

			if(m_Instance == null)
			{				
				GameObject go = new GameObject("GameUI");
				m_Instance = go.AddComponent(typeof(GameUI)) as GameUI;
			}
			return m_Instance;
		}
	}
#endregion

#region MONO FUNCTION
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Every HUD reference depends on an object tagged TAG_GAMEUI, and the children named below
		// must exist under it with exactly these names and paths.
		Transform tag = GameObject.FindGameObjectWithTag( "TAG_GAMEUI" ).transform;			
		m_IconRoot = tag.FindChild( "GameUIPanel" );	
		Transform Notice = tag.FindChild("Notice_Panel");		
		m_NoticeUI = Notice.FindChild("Notice").GetComponent<Notice>();
		m_InfoUI = Notice.FindChild("InfoNotice").GetComponent<InfoNotice>();
		m_RewardUI = Notice.FindChild("Reward").GetComponent<RewardNotice>();		
		Transform kills = tag.FindChild("Kills").transform;
		m_KillsAni = kills.GetComponent<Animator>();
		m_KillsText = kills.FindChild("NumberText").GetComponent<Text>();
		// The kill animator stays off until SetKills enables it.
		m_KillsAni.enabled = false;

		// The result bridge is optional and is assigned only when an object named AllClear exists
		// in the scene.
		GameObject obj = GameObject.Find("AllClear");

		if(obj)
		{
			m_ResultBrige = obj.GetComponent<ResultBrige>();
		}
				
		// The coroutine is started by name, so StopCoroutine with the same string can stop it.
		StartCoroutine("UpdateCoroutine");
	}

	/// <summary>
	/// Updates the coroutine.
	/// </summary>
	/// <returns>The coroutine.</returns>
	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			yield return coroutingWait;

			if(m_KillsTime > 0.0f)
			{
				// Once per wait tick, the timer is reduced by the frame's Time.deltaTime.
				m_KillsTime -= Time.deltaTime;

				// Example: after SetKills sets 3.0, the isKill flag is cleared once the timer is
				// at or below 1.0, and the animator is disabled once it reaches zero. Later ticks
				// do nothing until SetKills runs again.
				if(m_KillsTime <= 0.0f)
				{
					m_KillsAni.enabled = false;
				}
				else if(m_KillsTime <= 1.0f)
				{
					m_KillsAni.SetBool("isKill", false);
				}
			}			
		}		
	}
#endregion	
	
#region PUBLIC FUNCTION
	/// <summary>
	/// Noticess the specified string.
	/// </summary>
	/// <param name="str">String.</param>
	public void Notice(string str, int fontSize)
	{		
		// Uses a fixed play time of 3 seconds.
		m_NoticeUI.NoticePlayTime( str, 3.0f, fontSize );
	}

	/// <summary>
	/// Notices the specified string.
	/// </summary>
	/// <param name="str">String.</param>
	/// <param name="playTime">Play time.</param>
	public void Notice(string str, int fontSize, float playTime)
	{
		m_NoticeUI.NoticePlayTime(str, playTime, fontSize);
	}

	public void GameInfoNotice(string str, bool visible)
	{
		// The visible flag is passed straight through to the info notice.
		m_InfoUI.NoticeUI(str,visible);
	}

	/// <summary>
	/// Sets the zombie number.
	/// </summary>
	/// <param name="val">Value.</param>
	public void SetZombieNumber(int val)
	{
		// The counter text is the second child (index 1) of the named icon. The other Set methods,
		// and SetMaterial, rely on the same layout.
		Transform alert = m_IconRoot.FindChild( "Zombie" ).GetChild(1);
		Text unitText = alert.GetComponent<Text>();

		if(alert)
		{
			// Example: with 2 zombies shown, a call with -5 gives -3, which is clamped and shown
			// as 0.
			m_ZombieNum += val;

			if(m_ZombieNum < 0)
			{
				m_ZombieNum = 0;
			}
			unitText.text = m_ZombieNum.ToString();
		}
	}

	/// <summary>
	/// 좀비를 킬할때 세팅.
	/// </summary>
	/// <param name="val"> 가감될 값.</param>
	public void SetKills( int val )
	{
		// This lets a kill be recorded even when this object's Awake has not yet set up the
		// references.
		if(m_IconRoot == null)
		{
			Awake();
		}

		if(m_KillsText && m_KillsAni)
		{
			m_KillsAni.enabled = true;

			// Every kill raises isKill again and resets the timer to 3 seconds, so rapid kills
			// keep the animation running.
			m_KillsAni.SetBool("isKill", true);
			m_Kills += val;

			if(m_Kills < 0)
			{
				m_Kills = 0;
			}

			m_KillsText.text = m_Kills.ToString();
			m_KillsTime = 3.0f;
		}
	}

	/// <summary>
	/// 적의 경계 수준 표시.
	/// </summary>
	/// <param name="val"> 가감될 경계 수준.</param>
	public void SetAlert( int val )
	{
		if(m_IconRoot == null)
		{
			Awake();
		}

		Transform alert = m_IconRoot.FindChild( "Alert" ).GetChild(1);
		Text unitText = alert.GetComponent<Text>();

		if(alert)
		{
			m_Alert += val;

			if(m_Alert < 0)
			{
				m_Alert = 0;
			}

			unitText.text = m_Alert.ToString();
		}
	}
		
	/// <summary>
	/// Sets the move count.
	/// </summary>
	/// <param name="val">Value.</param>
	public void SetMoveCount(int val)
	{
		if(m_IconRoot == null)
		{
			Awake();
		}

		Transform moveCount = m_IconRoot.FindChild( "MoveCount" ).GetChild(1);
		Text unitText = moveCount.GetComponent<Text>();

		if(moveCount)
		{
			m_MoveCount += val;

			if(m_MoveCount < 0)
			{
				m_MoveCount = 0;
			}

			unitText.text = m_MoveCount.ToString();
		}
	}

	/// <summary>
	/// Sets the money.
	/// </summary>
	/// <param name="val">Value.</param>
	public void SetMoney( int val )
	{
		if(m_IconRoot == null)
		{
			Awake();
		}

		Transform money = m_IconRoot.FindChild( "Money" ).GetChild(1);
		Text unitText = money.GetComponent<Text>();

		if(money)
		{
			m_Money += val;

			if(m_Money < 0)
			{
				m_Money = 0;
			}
			unitText.text = m_Money.ToString();
		}
	}

	/// <summary>
	/// 생존자 숫자 표시창 세팅.
	/// </summary>
	/// <param name="num">Current.</param>
	public void SetSuvivorNum(int num)
	{
		if(m_IconRoot == null)
		{
			Awake();
		}

		Transform survivor = m_IconRoot.FindChild( "Survivor" ).GetChild(1);
		Text unitText = survivor.GetComponent<Text>();

		if(survivor)
		{
			m_Survivor += num;	

			if( m_Survivor < 0 )
			{
				m_Survivor = 0;
			}
			unitText.text = m_Survivor.ToString();
		}
	}	

	public void RewardItem(string ItemName, int ItemVal)
	{
		// Shows the reward header for 3 seconds at font size 27, then writes the item name and
		// amount into the reward panel.
		m_RewardUI.NoticePlayTime("Cleanup Reward :", 3.0f, 27);
		m_RewardUI.SetText(ItemName,ItemVal);
	}

	/// <summary>
	/// 재료 세팅.
	/// </summary>
	/// <param name="val"> 세팅될 값.</param>
	public void SetMaterial( string matName, int val )
	{
		if(m_IconRoot == null)
		{
			Awake();
		}
	
		// naming 오타에 유의.
		Transform mat = m_IconRoot.FindChild( matName );

		// matName must match a child of the icon root exactly. Only Electronics and Craft change a
		// counter; any other name that is found leaves the text unchanged, and a name that is not
		// found only logs.
		if(mat)
		{
			Transform text = mat.GetChild( 1 );
			Text matText = text.GetComponent<Text>();
	
			if(matName.Equals("Electronics"))
			{
				m_Electronics += val;	

				if(m_Electronics < 0)
				{
					m_Electronics = 0;
				}
				matText.text = m_Electronics.ToString();
			}
			else if(matName.Equals("Craft"))
			{
				m_CraftVal += val;				

				if(m_CraftVal < 0)
				{
					m_CraftVal = 0;
				}
				matText.text = m_CraftVal.ToString();
			}	
		}
		else
		{
			Debug.Log("SetMaterial - can not find matrial  :" + matName);
		}	
	}

	/// <summary>
	/// 재료 값 접근.
	/// </summary>
	/// <returns> The material value.</returns>
	/// <param name="name"> Name.</param>
	public int GetMaterialVal( string name)
	{
		// An unknown name returns 0, which looks the same as an empty stock.
		if(name.Equals("Electronics"))
		{
			return m_Electronics;
		}
		else if(name.Equals("Craft"))
		{
			return m_CraftVal;
		}
		
		return 0;
	}	

  #endregion
}
