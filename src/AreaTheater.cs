/*
 * Shows one area's cutscene by enabling the TheaterCamera and Theater_Object animator under the
 * child picked by the area ID. It hides the cutscene again through the same SetAreaTheater call.
 */
using UnityEngine;

public class AreaTheater : Theater 
{
	private int m_AreaID = 0;

	// Use this for initialization
	private void Start () 
	{
		// Child 0's camera is disabled up front so the enabled check in ActiveAreaTheater passes
		// on the first call.
		Transform root = transform.GetChild( 0 );
		m_TheaterCamera = root.FindChild( "TheaterCamera" ).GetComponent<Camera>();
		m_TheaterCamera.enabled = false;
	}

	public void ActiveAreaTheater( int areaID, bool visible )
	{
		if( m_TheaterCamera != null && m_TheaterCamera.enabled == false && m_AreaID < transform.childCount )
		{
			m_AreaID = areaID;
			SetAreaTheater( visible );
		}
	}

	public void SetAreaTheater( bool visible )
	{
		if( m_AreaID < transform.childCount )
		{
			Transform root = transform.GetChild( m_AreaID );
			Transform theater = root.FindChild( "TheaterCamera");
			theater.gameObject.SetActive( visible );
			m_TheaterCamera = theater.GetComponent<Camera>();
			m_TheaterCamera.enabled = visible;
			
			m_Animator = root.FindChild( "Theater_Object" ).GetComponent<Animator>();
			m_Animator.enabled = visible;
		}
	}
}
