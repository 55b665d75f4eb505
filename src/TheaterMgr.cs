/*
 * Plays one area cutscene at a time: ActionAreaTheater starts a fade, marks the area playing in
 * m_Dic and shows its AreaTheater after 0.32 s. UpdateCoroutine hides it again once more than 5 s
 * of play time have passed. m_PlayOnce must be true to start a cutscene and is cleared on start,
 * so each further cutscene needs a caller to set it true again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TheaterMgr : MonoBehaviour 
{
	private static TheaterMgr m_Instance = null;
	/// <summary>
	/// Returns the scene's TheaterMgr, creating an empty GameObject with one if none exists.
	/// </summary>
	public static TheaterMgr Instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = FindObjectOfType( typeof(TheaterMgr) ) as TheaterMgr;
			}
			if( m_Instance == null )
			{
				GameObject singletonObject = new GameObject( "TheaterMgr" );
				m_Instance = singletonObject.AddComponent( typeof( TheaterMgr ) ) as TheaterMgr;
			}			
			return m_Instance;
		}
	}
	
	private AreaTheater m_Area;

	private Dictionary<int , bool> m_Dic = new Dictionary<int , bool>();
	private Animator m_FadeIn;

	private int m_CurAreaID = 0;
	private float m_PlayTime = 0.0f;
	public bool m_PlayOnce
	{
		get;
		set;
	}
	
	private Coroutine m_Coroutine;

	private WaitForSeconds coroutingWait = new WaitForSeconds( 0.001f );

	// Use this for initialization
	private void Start () 
	{
		m_Area = transform.FindChild( "Area" ).GetComponent<AreaTheater>();
		GameObject UI = GameObject.FindGameObjectWithTag( "TAG_GAMEUI" );
		m_FadeIn = UI.transform.FindChild( "Theater_Panel" ).GetComponent<Animator>();

		m_PlayOnce = true;

		// One entry per Area child, all false; IDs outside 0..childCount-1 are added by
		// ActionAreaTheater's indexer write.
		for( int i = m_Area.transform.childCount, j = 0; j < i; ++j )
		{
			m_Dic.Add( j, false );
		}
	}

	private void OnEnable()
	{
		m_Coroutine = StartCoroutine( "UpdateCoroutine" );
	}

	private void OnDisable()
	{
		if( m_Coroutine != null )
		{
			StopCoroutine( "UpdateCoroutine" );
		}
	}

	public bool IsPlaying()
	{
		bool playing = false;
		// Unknown area IDs count as not playing.
		if( m_Dic.ContainsKey( m_CurAreaID ) )
		{
			playing = m_Dic[m_CurAreaID];
		}
		return playing;
	}

	private IEnumerator UpdateCoroutine()
	{
		while( true )
		{
			yield return coroutingWait;
		
			if( IsPlaying() && !m_PlayOnce )
			{
				// Time.deltaTime is added once per resume; the 0.001 s wait lets it resume about
				// every frame.
				m_PlayTime += Time.deltaTime;
				if( m_PlayTime > 5.0f )
				{
					m_PlayTime = 0.0f;
					m_Area.SetAreaTheater( false );
					m_Dic[ m_CurAreaID ] = false;
				}
			}
		}
	}

	public void ActionAreaTheater( int areaID, bool visible )
	{
		if( !IsPlaying() && m_PlayOnce )
		{
			SoundMgr.Instance.ZombieAppear();

			m_CurAreaID = areaID;
			m_FadeIn.gameObject.SetActive( true );
			m_FadeIn.SetBool( "IsFadeIn", true );
			m_Dic[areaID] = true;
			m_PlayOnce = false;
			StartCoroutine( Action( areaID, visible ) );
		}
	}

	private IEnumerator Action( int areaID, bool visible )
	{
		yield return new WaitForSeconds( 0.32f );
		m_Area.ActiveAreaTheater( areaID, visible );
	}

	public void RunFadeIn()
	{
		m_FadeIn.gameObject.SetActive( true );
		m_FadeIn.SetBool( "IsFadeIn", true );
	}
}
