/*
 * Plays the game's sound effects through one AudioSource on the same object, which is reached
 * through a lazily found singleton. Each method sets the source volume and then plays its clip as
 * a one-shot. The volume set last is therefore the one the source keeps for later sounds.
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour 
{
	public AudioClip m_UIOptionClick; 
	public AudioClip m_UIClick; 
	public AudioClip m_GetCoin; 
	public AudioClip m_GetItem; 
	public AudioClip m_InventoryOpen; 
	public AudioClip m_SafeZoneIn; 
	public AudioClip m_Message; 
	public AudioClip m_Result; 
	public AudioClip m_Breath; 
	public AudioClip m_Bomb; 
	public AudioClip m_Hold; 
	public AudioClip m_Tick; 
	public AudioClip m_Alram; 
	public AudioClip m_ZombieAppear; 
	public AudioClip m_LandClick; 
	public AudioClip m_SSGrade; 
	public AudioSource m_Audio{ get; set;}

	private static SoundMgr m_Instance = null; 

	/// <summary>
	/// Looks for an existing SoundMgr in the scene first and creates a new object with the
	/// component only when none is found. The result is cached in m_Instance.
	/// </summary>
	public static SoundMgr Instance 
	{ 
		get 
		{ 
			if( m_Instance == null ) 
			{ 
				m_Instance = FindObjectOfType( typeof( SoundMgr ) ) as SoundMgr; 
			} 

			if( m_Instance == null ) 
			{ 
				GameObject Go = new GameObject( "SoundMgr" ); 
				m_Instance = Go.AddComponent( typeof( SoundMgr ) ) as SoundMgr; 
			} 

			return m_Instance; 
		} 
	} 

	void Awake()
	{
		// Every play method uses this cached source, so an AudioSource must sit on the same
		// object.
		m_Audio = GetComponent<AudioSource>();
	}
	
	public void ZombieAppear()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_ZombieAppear);
	}
	public void SSGradd()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_SSGrade);
	}

	public void LandClick()
	{
		// LandClick and Tick are the quieter sounds, set to 0.25 and 0.4.
		m_Audio.volume = 0.25f;
		m_Audio.PlayOneShot(m_LandClick);
	}

	public void Alram()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_Alram);
	}

	public void Tick()
	{
		m_Audio.volume = 0.4f;
		m_Audio.PlayOneShot(m_Tick);
	}

	public void Hold()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_Hold);
	}

	public void ClickSound()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_UIClick);
	}

	public void ClickOption()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_UIOptionClick);
	}

	public void ShowMessage()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_Message);
	}

	public void Result()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_Result);
	}
	
	public void GetCoin()
	{
		// This is the only volume above 1.0; every other sound uses 1.0 or lower.
		m_Audio.volume = 1.5f;
		m_Audio.PlayOneShot(m_GetCoin);
	}
	
	public void BreathScared()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_Breath);
	}

	public void GetItem()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_GetItem);
	}
	
	public void InventoryOpen()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_InventoryOpen);
	}

	public void SafeZoneIn()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_SafeZoneIn);
	}

	public void Bomb()
	{
		m_Audio.volume = 1.0f;
		m_Audio.PlayOneShot(m_Bomb);
	}
}
