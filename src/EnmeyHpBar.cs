using UnityEngine;
using System.Collections;

/// <summary>
/// An enemy bar starts hidden and appears on each HP change, facing the main camera. It hides
/// itself again after 1.5 seconds without a change, or once HP reaches zero.
/// </summary>
public class EnmeyHpBar : HpBar {

	/// <summary>
	/// Seconds left before auto-hide; each SetFillAmout call resets it to 1.5.
	/// </summary>
	float m_Time;
	Coroutine m_Coroutine = null;
	WaitForSeconds coroutingWait = new WaitForSeconds(0.001f);
	void Start () {
		transform.gameObject.SetActive(false);


	}

	void OnEnable()
	{
		m_Coroutine = StartCoroutine("UpdateCoroutine");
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
			if(transform.gameObject.activeSelf == true)
				transform.LookAt(Camera.main.transform);
			// Counts down by frame time on each coroutine tick.
			m_Time -= Time.deltaTime;

			if(m_Time <= 0f)
			{
				transform.gameObject.SetActive(false);
			}
			if(m_CurHp <= 0)
			{
				transform.gameObject.SetActive(false);
			}
		}
	}
	public override void SetFillAmout(int val)
	{
		m_Time = 1.5f;
		gameObject.SetActive(true);
		base.SetFillAmout (val);
	}
	public override void SetFillAmout(int val, bool coverEnable)
	{
		m_Time = 1.5f;
		gameObject.SetActive(true);
		base.SetFillAmout (val, coverEnable);
	}
}
