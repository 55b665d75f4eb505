/*
 * A health bar: the fill image jumps to the new HP at once, while a cover image trails behind it
 * at 4 HP per coroutine tick, and the number shown follows the cover. SetHp must set the maximum
 * first, because changes apply only while 0 < current HP ≤ max.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HpBar : MonoBehaviour {

	/// <summary>
	/// HP the cover moves per tick.
	/// </summary>
	const float m_CoverSpeed = 4.0f;
	
	/// <summary>
	/// 오브젝트 겟 컴포넌트
	/// </summary>
	Image m_Fill;
	Image m_FillCover;
	Text m_HpText;

	/// <summary>
	/// HP의 전역 변수
	/// </summary>
	/// <value>The m current hp.</value>
	public int m_CurHp {get;set;}
	public int m_MaxHp {get;set;}
	/// <summary>
	/// HP value the cover and text currently show, as a float so it can step toward m_CurHp.
	/// </summary>
	float m_CurHpCover;

	protected Animator m_Animator;

	Coroutine m_Coroutine = null;
	WaitForSeconds coroutingWait = new WaitForSeconds(0.001f);
	void Awake () {
		if(transform.FindChild("Fill_Image"))
			m_Fill = transform.FindChild("Fill_Image").GetComponent<Image>();
		if(transform.FindChild("FillCover_Image"))
		{
			m_FillCover = transform.FindChild("FillCover_Image").GetComponent<Image>();
			m_FillCover.enabled = false;
		}
		if(transform.FindChild("Hp_Text"))
			m_HpText = transform.FindChild("Hp_Text").GetComponent<Text>();
		m_Animator = GetComponent<Animator>();
		SetHpText(m_CurHp);
	}

	void OnEnable()
	{
		m_Coroutine = StartCoroutine("UpdateCoroutine");
	}

	public void SetHp(int hp)
	{
		// Resets both current and maximum HP, and the cover, to full.
		m_CurHp = m_MaxHp = hp;
		m_CurHpCover = m_MaxHp;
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
			UpdateFillCover();
		}
	}
	protected virtual void UpdateFillCover()
	{
		if( m_FillCover && m_FillCover.enabled )
		{
			if( m_CurHpCover > m_CurHp )
			{
				m_CurHpCover -= m_CoverSpeed;
				m_FillCover.fillAmount = m_CurHpCover / m_MaxHp;
				// Example: cover 50 chasing HP 30 steps 46, 42, 38, 34, 30, then snaps to 30 and
				// turns the cover off.
				if(((int)m_CurHpCover) <= m_CurHp)
				{
					m_CurHpCover = m_CurHp;
					m_FillCover.enabled = false;
				}
			}
			else if(m_CurHpCover < m_CurHp)
			{
				m_CurHpCover += m_CoverSpeed;
				m_FillCover.fillAmount = m_CurHpCover / m_MaxHp;
				if(((int)m_CurHpCover) >= m_CurHp)
				{
					m_CurHpCover = m_CurHp;
					m_FillCover.enabled = false;
				}
			}
			SetHpText((int)m_CurHpCover);
		}
	}

	/// <summary>
	/// Adds val (negative for damage) and clamps to 0..max. With max 100 and HP 50, val -20 gives
	/// 30, fill 0.3, and sets the warning flag because 30 ≤ 30.
	/// </summary>
	public virtual void SetFillAmout(int val)
	{
		// Once HP hits 0 it is outside this range, so later changes, healing included, are ignored
		// until SetHp.
		if( m_CurHp > 0 && m_CurHp <= m_MaxHp)
		{
			m_CurHp += val;

			if(m_CurHp >= m_MaxHp)
			{
				m_CurHp = m_MaxHp;
			}
			else if(m_CurHp <= 0)
			{
				m_CurHp = 0;
			}
			if(m_Fill)
			{
				m_Fill.fillAmount = (float)m_CurHp / (float)m_MaxHp;
				SetImageColor(m_CurHp);
				m_FillCover.enabled = true;
			}
		}
	}

	public virtual void SetFillAmout(int val , bool coverEnable)
	{
		if( m_CurHp > 0 && m_CurHp <= m_MaxHp)
		{
			m_CurHp += val;
			
			if(m_CurHp >= m_MaxHp)
			{
				m_CurHp = m_MaxHp;
			}
			else if(m_CurHp <= 0)
			{
				m_CurHp = 0;
			}
			m_Fill.fillAmount = (float)m_CurHp / (float)m_MaxHp;
			SetImageColor(m_CurHp);
			// Unlike the one-argument form, the caller decides whether the cover animates toward
			// the new value.
			m_FillCover.enabled = coverEnable;
		}
	}



	void SetHpText(int val)
	{
		if(m_HpText)
		{
			// Values outside 0..max leave the old text in place.
			if( val >= 0 && val <= m_MaxHp )
			{
				m_HpText.text = val.ToString();
			}
		}
	}
	void SetImageColor(int hp)
	{
		// The threshold is absolute HP, not a fraction of max.
		if(hp <= 30)
		{
			m_Animator.SetBool("IsWaring",true);
		}
		else
		{
			m_Animator.SetBool("IsWaring",false);
		}
	}


}
