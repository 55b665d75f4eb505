/*
 * Shows a text bubble whose canvas keeps turning toward the main camera and hides itself five
 * seconds after the latest SetText.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour 
{
	public string m_strSpeech
	{
		get;
		set;
	}

	public Transform m_Pos;
	private Transform m_MainCamera;
	private Transform m_Canvas;

	private Text m_TextSpeech;

	private const float m_RemoveTime = 5.0f;

	private WaitForSeconds coroutingWait = new WaitForSeconds( 0.05f );

	// Use this for initialization
	private void Start () 
	{
		m_TextSpeech = transform.FindChild( "Canvas/Text" ).GetComponent<Text>();
		m_Canvas = transform.GetChild( 0 );
		// Camera.main is read once, so the bubble keeps facing whichever camera was main at Start.
		m_MainCamera = Camera.main.transform;

		StartCoroutine( "UpdateCanvas" );
	}
	
	private IEnumerator UpdateCanvas()
	{
		while( true )
		{
			yield return coroutingWait;

			// Re-aims every 0.05 s rather than every frame.
			m_Canvas.LookAt( m_MainCamera );
		}
	}

	private IEnumerator UpdateCoroutine()
	{
		while( true )
		{
			// SetText stops an earlier one before starting this, so only the newest timer hides
			// the canvas.
			yield return new WaitForSeconds( m_RemoveTime );

			m_Canvas.gameObject.SetActive( false );
			StopCoroutine( "UpdateCoroutine" );
		}
	}

	public void SetText( string str )
	{
		// Calls before Start has found the Text are ignored.
		if( m_TextSpeech != null )
		{
			m_TextSpeech.text = str;
			m_Canvas.gameObject.SetActive( true );

			// Restarting the timer keeps the bubble up for 5 s after the newest text, not the
			// first.
			StopCoroutine( "UpdateCoroutine" );
			StartCoroutine( "UpdateCoroutine" );
		}
	}
}
