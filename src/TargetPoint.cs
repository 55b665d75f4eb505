/*
 * Places a marker where the mouse ray hits, or locks it onto a touched zombie and follows it until
 * a Raycast clears the lock.
 */
using UnityEngine;

public class TargetPoint : MonoBehaviour 
{
	public bool m_IsEnemey
	{
		get;
		set;
	}

	public Transform m_EnemyTrans
	{
		get;
		set;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		MoveTargetPoint();
	}

	private void MoveTargetPoint()
	{
		if( m_IsEnemey && m_EnemyTrans != null )
		{
			transform.position = m_EnemyTrans.position;
		}
	}

	public void Raycast()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		
		if ( Physics.Raycast( ray, out hit, 1000.0f ) )
		{
			// Height is fixed at 0.01 while x and z come from the hit.
			transform.position = new Vector3( hit.point.x, 0.01f, hit.point.z );

			m_IsEnemey = false;
		}
	}

	public void Raycast( int layerMask )
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		
		if ( Physics.Raycast( ray, out hit, 1000.0f, layerMask ) )
		{
			transform.position = hit.point;

			m_IsEnemey = false;
		}
	}

	private void OnTriggerEnter( Collider coll )
	{
		// OnTriggerStay repeats this, so a zombie already inside the trigger is locked once a
		// Raycast clears m_IsEnemey.
		if( coll.tag.Equals( "TAG_ZOMBIE" ) && !m_IsEnemey )
		{
			m_EnemyTrans = coll.transform;

			Vector3 pos = m_EnemyTrans.position;
			// y is set to 0 here, but the next Update copies the zombie's full position, height
			// included.
			transform.position = new Vector3( pos.x, 0.0f, pos.z );

			m_IsEnemey = true;
		}
	}

	private void OnTriggerStay( Collider coll )
	{
		if( coll.tag.Equals( "TAG_ZOMBIE" ) && !m_IsEnemey )
		{
			m_EnemyTrans = coll.transform;

			Vector3 pos = m_EnemyTrans.position;
			transform.position = new Vector3( pos.x, 0.0f, pos.z );

			m_IsEnemey = true;
		}
	}
}
