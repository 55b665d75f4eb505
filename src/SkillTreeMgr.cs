/*
 * Drives the skill tree screen: once the scene loader reports loading finished, it caches the
 * Canvas panels, indexes each child of the Skills node by name and syncs each Skill's learned
 * state from PlayerStats. Clicking a skill fills the info panel with its localised name,
 * description, cost, level, points and up to two prerequisites, and shows the learn button only
 * when the skill can be bought. Learning opens a confirm panel; confirming re-checks the purchase,
 * deducts the cost, updates PlayerStats and saves money and skill value through DataManager. Most
 * handlers do nothing until Init has set m_Root.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using KGFUtils;
using System.Collections.Generic;

public class SkillTreeMgr : MonoBehaviour 
{
	private Transform							m_RootInfo;
	private Transform							m_RootInfoTitle;
	private Transform							m_Root;
	private Transform							m_RootPoints;
	private Transform							m_RootGold;
	private Transform							m_RootCondition;
	private Transform							m_RootCondition2;

	/// <summary>
	/// Skill GameObject name to its Transform, filled by Init; the prerequisite names in
	/// m_Condition and m_Condition2 are looked up here.
	/// </summary>
	private Hashtable							m_Table = new Hashtable();

	/// <summary>
	/// Skill last shown by ShowSkillWindow; CheckLearnSkill and OnClickYes act on it.
	/// </summary>
	private Skill								m_CurSkill;

	private LoadScenes							m_LoadScene;

	/// <summary>
	/// One instance is reused by IEnumInit, so polling does not build a new wait each time.
	/// </summary>
	private WaitForSeconds						targetWait = new WaitForSeconds( 0.2f );

	private void Start()
	{
		GameObject loader = GameObject.FindGameObjectWithTag( "TAG_LOADER" );
		m_LoadScene = loader.GetComponent<LoadScenes>();

		// Started by name, so IEnumInit must keep this exact method name.
		StartCoroutine( "IEnumInit" );
	}

	private void Init()
	{
		// m_RootInfo briefly holds the Canvas here and is reassigned to Panel_InfoText below, so
		// the lookups in between run against the Canvas.
		Transform parent = m_RootInfo = GameObject.Find( "Canvas" ).transform;
		m_Root = parent.FindChild( "Panel_SkillInfo" );
		m_RootPoints = parent.FindChild( "Panel_Title/SkillPoint/Image/Num" );
		m_RootGold = parent.FindChild( "Panel_Title/Money/Image/Num" );

		Text txtMoney = m_RootGold.GetComponent<Text>();
		SetGold( txtMoney, PlayerStats.Instance.Money );

		m_RootInfoTitle = m_Root.FindChild( "Panel_SkillTitle" );
		m_RootInfo = m_Root.FindChild( "Panel_InfoText" );
		
		Transform skills = transform.FindChild( "Skills" );
		
		for( int i = 0; i < skills.childCount; ++i )
		{
			Transform child = skills.GetChild( i );
			if( child != null )
			{
				// Hashtable.Add throws on a repeated key, so children of Skills need distinct
				// names.
				m_Table.Add( child.name, child );
			}
		}

		m_RootCondition = m_RootInfo.FindChild( "Condition" );
		m_RootCondition2 = m_RootInfo.FindChild( "Condition2" );

		Hashtable table = PlayerStats.Instance.m_SkillTable;
		IDictionaryEnumerator emu = table.GetEnumerator();
		while( emu.MoveNext() )
		{
			DictionaryEntry entry = ( DictionaryEntry )emu.Current;
			PlayerSkillData data = ( PlayerSkillData )entry.Value;

			// Each key in PlayerStats.m_SkillTable has to match a child name; a missing key gives
			// null from the Hashtable indexer and GetComponent then throws.
			Transform root = ( Transform )m_Table[ entry.Key ];
			Skill skill = root.GetComponent<Skill>();
			// Applies the saved learned flag to the scene Skill, then passes that component to
			// PlayerStats.
			skill.SetActive( data.m_SkillActive );
			PlayerStats.Instance.SetSkillTable( skill );
		}
	}

	private IEnumerator IEnumInit()
	{
		while( true )
		{
			// Polls every 0.2 s and runs Init exactly once, on the first poll after loading has
			// finished.
			yield return targetWait;

			if( m_LoadScene.m_IsFinishedLoading )
			{
				Init();
				break;
			}
		}

		yield break;
	}

	public void OnClickSkill( string skillName )
	{
		if( !string.IsNullOrEmpty( skillName ) && m_Root != null )
		{
			Visible( true );

			OnClickNo( false );
			ShowSkillWindow( skillName );

			// The learn button reflects CheckLearnSkill for the skill just shown by
			// ShowSkillWindow.
			if( CheckLearnSkill() )
			{
				ActiveLearnButton( true );
			}
			else
			{
				ActiveLearnButton( false );
			}
		}
	}

	private void ShowSkillWindow( string key )
	{
		if( m_Table.ContainsKey( key ) )
		{
			Transform t = ( Transform )m_Table[ key ];
			if( t != null )
			{
				m_CurSkill = t.GetComponent<Skill>();
				
				Transform text = m_RootInfo.FindChild( "Text" );

				Text txtInfo = text.GetComponent<Text>();
				// Korean keeps the Text's existing font; Japanese and Chinese switch to a
				// ZOMBIFIED OS font and every other language to OptimusPrincepsSemiBold, all at
				// size 26.
				if( GameDefine.SysLanguage == SystemLanguage.Korean )
				{
					txtInfo.text = m_CurSkill.m_Explanation;
				}
				else if( GameDefine.SysLanguage == SystemLanguage.Japanese )
				{
					txtInfo.text = m_CurSkill.m_ExplanationJap;
					txtInfo.font = Font.CreateDynamicFontFromOSFont( "ZOMBIFIED", 26 );
				}
				else if( GameDefine.SysLanguage == SystemLanguage.Chinese )
				{
					txtInfo.text = m_CurSkill.m_ExplanationChi;
					txtInfo.font = Font.CreateDynamicFontFromOSFont( "ZOMBIFIED", 26 );
				}
				else
				{
					txtInfo.text = m_CurSkill.m_ExplanationEng;
					txtInfo.font = Font.CreateDynamicFontFromOSFont( "OptimusPrincepsSemiBold", 26 );
				}

				Text txtMoney = m_RootInfo.FindChild( "Money" ).GetComponentInChildren<Text>();
				SetGold( txtMoney, m_CurSkill.m_Moeny );
				// Cost shows in the gold colour (188, 126, 27 of 255) and turns red when it
				// exceeds the player's money.
				txtMoney.color = new Color( 188.0f / 255.0f, 126.0f / 255.0f, 27.0f / 255.0f );

				if( m_CurSkill.m_Moeny > PlayerStats.Instance.Money )
				{
					txtMoney.color = Color.red;
				}
				
				Text txtLevel = m_RootInfo.FindChild( "Level" ).GetComponentInChildren<Text>();
				txtLevel.text = m_CurSkill.m_Level.ToString();

				Text txtPoint = m_RootInfo.FindChild( "SkillPoint" ).GetComponentInChildren<Text>();
				txtPoint.text = m_CurSkill.m_Points.ToString();

				Transform skCondition = m_RootCondition.FindChild( "Icon" );
				Image imgCondition = skCondition.GetComponent<Image>();
				// A prerequisite row is shown only when both its name and icon are set; it reads
				// "1" in gold when the named skill is learned and "0" in red otherwise.
				if( !string.IsNullOrEmpty( m_CurSkill.m_Condition ) && m_CurSkill.m_ConditionIcon != null )
				{
					m_RootCondition.gameObject.SetActive( true );
					imgCondition.sprite = m_CurSkill.m_ConditionIcon;
					Text txtCondition = m_RootCondition.FindChild( "Text" ).GetComponent<Text>();

					txtCondition.text = "0";
					txtCondition.color = Color.red;
					
					if( CheckSkillTree( m_CurSkill.m_Condition ) )
					{
						txtCondition.text = "1";
						txtCondition.color = new Color( 188.0f / 255.0f, 126.0f / 255.0f, 27.0f / 255.0f );
					}
				}
				else
				{
					m_RootCondition.gameObject.SetActive( false );
				}

				Transform skCondition2 = m_RootCondition2.FindChild( "Icon" );
				Image imgCondition2 = skCondition2.GetComponent<Image>();
				if( !string.IsNullOrEmpty( m_CurSkill.m_Condition2 ) && m_CurSkill.m_ConditionIcon2 != null )
				{
					m_RootCondition2.gameObject.SetActive( true );
					imgCondition2.sprite = m_CurSkill.m_ConditionIcon2;
					Text txtCondition2 = m_RootCondition2.FindChild( "Text" ).GetComponent<Text>();

					txtCondition2.text = "0";
					txtCondition2.color = Color.red;
					
					if( CheckSkillTree( m_CurSkill.m_Condition2 ) )
					{
						txtCondition2.text = "1";
						txtCondition2.color = new Color( 188.0f / 255.0f, 126.0f / 255.0f, 27.0f / 255.0f );
					}
				}
				else
				{
					m_RootCondition2.gameObject.SetActive( false );
				}

				Transform TitleImage = m_RootInfoTitle.FindChild( "SkillImage" );
				Image title = TitleImage.FindChild( "Icon" ).GetComponent<Image>();
				title.sprite = m_CurSkill.m_IconSprite;

				Transform titleName = m_RootInfoTitle.FindChild( "SkillName" );

				if( GameDefine.SysLanguage == SystemLanguage.Korean )
				{
					titleName.GetComponent<Text>().text = m_CurSkill.m_SkillName;
				}
				else if( GameDefine.SysLanguage == SystemLanguage.Japanese )
				{
					Text txtInfo2 = titleName.GetComponent<Text>();
					txtInfo2.text = m_CurSkill.m_SkillNameJap;
					txtInfo2.font = Font.CreateDynamicFontFromOSFont( "ZOMBIFIED", 26 );
				}
				else if( GameDefine.SysLanguage == SystemLanguage.Chinese )
				{
					Text txtInfo2 = titleName.GetComponent<Text>();
					txtInfo2.text = m_CurSkill.m_SkillNameChi;
					txtInfo2.font = Font.CreateDynamicFontFromOSFont( "ZOMBIFIED", 26 );
				}
				else
				{
					Text txtInfo2 = titleName.GetComponent<Text>();
					txtInfo2.text = m_CurSkill.m_SkillNameEng;
					txtInfo2.font = Font.CreateDynamicFontFromOSFont( "OptimusPrincepsSemiBold", 26 );
				}
			}
		}
		else
		{
			Debug.Log( "OnClickSkill - can not find key:" + key );
		}
	}

	public void OnClickYes()
	{
		// Re-checks cost, learned state and prerequisites at confirm time, so an open confirm
		// panel cannot buy an unaffordable or already-learned skill.
		if( CheckLearnSkill() )
		{
			m_CurSkill.SetActive( true );
	
			PlayerStats.Instance.Money -= m_CurSkill.m_Moeny;
			PlayerStats.Instance.SetSkillTable( m_CurSkill );

			// Money and the skill's m_SkillVal are saved under "GameMoney" and the skill's
			// GameObject name, the same name used as the m_Table key.
			DataManager.Instance.SaveUserData( "GameMoney", PlayerStats.Instance.Money.ToString() );
			DataManager.Instance.SaveUserData( m_CurSkill.name, m_CurSkill.m_SkillVal.ToString() );

			if( PlayerStats.Instance.Money < 0 )
			{
				PlayerStats.Instance.Money = 0;
			}

			Text txtMoney = m_RootGold.GetComponent<Text>();
			SetGold( txtMoney, PlayerStats.Instance.Money );

			// The skill is now active, so the learn button and confirm panel are hidden.
			ActiveLearnButton( false );
			OnClickNo( false );
		}
	}

	/// <summary>
	/// Despite the name this sets the confirm panel's visibility and localises its prompt; before
	/// Init has set m_Root it does nothing.
	/// </summary>
	public void OnClickNo( bool visible )
	{
		if( m_Root != null )
		{
			m_Root.FindChild( "Panel_qa" ).gameObject.SetActive( visible );
		}
		else
		{
			return;
		}

		if( GameDefine.SysLanguage == SystemLanguage.Korean )
		{
			Text txtInfo = m_Root.FindChild( "Panel_qa/Text" ).GetComponent<Text>();
			txtInfo.text = "구입하시겠습니까?";
		}
		else if( GameDefine.SysLanguage == SystemLanguage.Japanese )
		{
			Text txtInfo = m_Root.FindChild( "Panel_qa/Text" ).GetComponent<Text>();
			txtInfo.text = "購入しますか？";
			txtInfo.font = Font.CreateDynamicFontFromOSFont( "ZOMBIFIED", 26 );
			
		}
		else if( GameDefine.SysLanguage == SystemLanguage.Chinese )
		{
			Text txtInfo = m_Root.FindChild( "Panel_qa/Text" ).GetComponent<Text>();
			txtInfo.text = "你想购买？";
			txtInfo.font = Font.CreateDynamicFontFromOSFont( "ZOMBIFIED", 26 );
		}
		else
		{
			Text txtInfo = m_Root.FindChild( "Panel_qa/Text" ).GetComponent<Text>();
			txtInfo.text = "Would you like to buy?";
			txtInfo.font = Font.CreateDynamicFontFromOSFont( "OptimusPrincepsSemiBold", 26 );
		}
	}

	/// <summary>
	/// Only opens the confirm panel; the purchase happens in OnClickYes.
	/// </summary>
	public void OnClickLearnSkill()
	{
		OnClickNo( true );
	}

	public void OnClickSceneMove( int sceneID )
	{
		AutoFade.LoadLevel( sceneID, 0.5f, 0.5f, Color.black );
	}

	public void OnClickExit()
	{
		Visible( false );
		OnClickNo( false );
	}

	private void Visible( bool visible )
	{
		if( m_Root != null )
		{
			m_Root.gameObject.SetActive( visible );
		}
	}

	private bool CheckSkillTree( string condition )
	{
		// No prerequisite counts as met.
		if( string.IsNullOrEmpty( condition ) )
		{
			return true;
		}

		// E.g. condition "Fence2" is met only if the Skills child named Fence2 has m_Active set;
		// an unknown name is logged and counts as unmet.
		if( m_Table.ContainsKey( condition ) )
		{
			Transform t = ( Transform )m_Table[ condition ];
			Skill skill = t.GetComponent<Skill>();
			return skill.m_Active;
		}

		Debug.Log( "OnClickLearnSkill - can not find key:" + condition );
		return false;
	}

	private bool CheckLearnSkill()
	{
		bool conditionActive = CheckSkillTree( m_CurSkill.m_Condition );
		bool conditionActive2 = CheckSkillTree( m_CurSkill.m_Condition2 );

		// All four must hold: affordable, not yet learned and both prerequisites met; e.g. cost
		// 300 with 250 money returns false whatever the prerequisites.
		if( m_CurSkill.m_Moeny <= PlayerStats.Instance.Money && !m_CurSkill.m_Active && conditionActive && conditionActive2 )
		{
			return true;
		}

		return false;
	}

	private void ActiveLearnButton( bool active )
	{
		if( m_Root != null )
		{
			if( active )
			{
				m_Root.FindChild( "Button_Learn" ).gameObject.SetActive( true );
			}
			else
			{
				m_Root.FindChild( "Button_Learn" ).gameObject.SetActive( false );
			}
		}
	}

	private void SetSkillPoint( int point )
	{
		// Negative points are ignored and the text is left unchanged.
		if( point >= 0 )
		{
			if( m_RootPoints != null )
			{
				Text txt = m_RootPoints.GetComponent<Text>();
				txt.text = point.ToString();
			}
		}
	}

	private void SetGold( Text text , int money )
	{
		// Writes only after Init has found m_RootPoints, even though the target Text is passed in.
		if( m_RootPoints != null )
		{
			if( text != null )
			{
				text.text = money.ToString();
			}
		}
	}
}
