/*
 * Counts m_CurTime down each frame unless stopped, showing unpadded minutes and seconds, e.g.
 * 125.4 shows "2:5". SetTime instead writes a time whose two decimals are rescaled from 0..99 to
 * 0..59.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour 
{
	[SerializeField]
	public float m_TotalTime;
	public float m_CurTime
	{
		get;
		set;
	}
	public GameObject m_TextObj;
	private Text m_Text;

	public bool m_IsStop
	{
		get;
		set;
	}

	private float m_PlayeTime
	{
		get;
		set;
	}
	private float m_MinTime
	{
		get;
		set;
	}
	private float m_SecTime
	{
		get;
		set;
	}
	
	// Use this for initialization
	private void Start () 
	{
		m_Text = transform.FindChild( "Text_Time" ).GetComponent<Text>();
		m_IsStop = false;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if( !m_IsStop )
		{
			SetTimer();
		}
	}

	private void SetTimer()
	{
		// Once m_CurTime reaches 0 or below, the countdown and display freeze.
		if( m_CurTime > 0 )
		{
			m_CurTime -= Time.deltaTime;
			
			m_MinTime = ( int )( m_CurTime / 60 );
			m_SecTime = ( int )( m_CurTime % 60 );
			
			m_Text.text = ( ( int )m_MinTime ).ToString() + ":" + ( ( int )m_SecTime ).ToString();
		}
	}

	public void SetTime( float time )
	{
		// m_PlayeTime accumulates every value passed in, but the display shows only the latest.
		m_PlayeTime += time;

		// Always a '.' and at least two decimals, not rounded up into them: 3.5 reads "3.50" and 12
		// reads "12.00".
		string strSec = time.ToString( "0.00#####", System.Globalization.CultureInfo.InvariantCulture );
		int start =	strSec.IndexOf( "." );
		string strCover = string.Empty;
		if( start + 2 < strSec.Length )
		{
			strCover = strSec.Substring ( start + 1, 2 );
		}

		int cover = 0;
		if( strCover != string.Empty )
		{
			// Integer scaling: "50" gives 59*50/99 = 29, so 3.5 shows "3:29" and 12 shows "12:0".
			cover = ( 59 * int.Parse( strCover ) / 99 );
		}

		m_Text.text = ( ( int )time ).ToString() + ":" + cover.ToString();
	}
}
