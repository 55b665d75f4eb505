using UnityEngine;
using System.Collections;

/// <summary>
/// Day clock that advances m_CurTime in hours by frame time times m_Delay, wraps at 24, and pushes
/// each value to m_Timer. Stop and Resume pause and continue it.
/// </summary>
public class NightDay : MonoBehaviour {


	Timer m_Timer;
	public float m_CurTime{get;set;}
	public float m_Delay{get;set;}
	public bool m_IsStop{get;set;}

	Coroutine m_Coroutine = null;
	WaitForSeconds coroutingWait = new WaitForSeconds(0.0001f);
	// Use this for initialization
	void Start ()
	{
		m_IsStop = false;
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		if( m_Coroutine != null)
		{
			StopCoroutine("UpdateCoroutine");
		}
	}
	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			yield return coroutingWait;

			// While stopped, the clock waits and does not advance.
			if(m_IsStop)
			{
				yield return null;
				continue;
			}

			m_CurTime += Time.deltaTime * m_Delay;

			// Example: 23.9 plus 0.3 gives 24.2, which wraps to 0.2.
			if( m_CurTime >= 24.0f)
			{
				m_CurTime %= 24.0f;
			}
			
			m_Timer.SetTime(m_CurTime);
		}
	}
	/// <summary>
	/// Pauses the clock; the coroutine keeps running but skips updates.
	/// </summary>
	public void Stop()
	{
		m_IsStop = true;
	}
	public void Resume()
	{
		m_IsStop = false;
	}

}
