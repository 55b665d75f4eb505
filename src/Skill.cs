/*
 * Inspector data for one skill: localized names and texts, costs and icons, plus an active flag
 * that also changes the look of the skill's icon and outline.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skill : MonoBehaviour
{

    public bool m_Active { get; set; }

    public string m_Explanation;
    public string m_ExplanationEng;
    public string m_ExplanationJap;
    public string m_ExplanationChi;
    public string m_SkillName;

    public string m_SkillNameEng;
    public string m_SkillNameJap;
    public string m_SkillNameChi;

    public int m_Moeny;
    public int m_Level;
    public int m_Points;
    public string m_Condition;
    public string m_Condition2;
    public Sprite m_IconSprite;
    public Color m_Color;
    public Sprite m_ConditionIcon;
    public Sprite m_ConditionIcon2;

    public float m_SkillVal;

    Image m_Icon;
    Outline m_OutLine;
	// Use this for initialization
	void Awake ()
	{
	    // Icon and outline are optional; missing ones stay null and SetActive skips them.
	    Transform icon = transform.FindChild("Icon");
        if (icon)
	    {
	        m_Icon = transform.FindChild("Icon").GetComponent<Image>();
	    }
        
        Outline outline = GetComponentInChildren<Outline>();
        if(outline)
        {
            m_OutLine  = GetComponentInChildren<Outline>();
        }
	}
    
    public void SetActive(bool active)
    {
        m_Active = active;

        // Turning on widens the outline to 6 by 6 and tints the icon with m_Color. Turning off
        // only clears the flag and leaves the look unchanged.
        if (active)
        {
            if (m_OutLine)
            {
                m_OutLine.effectDistance = new Vector2(6, 6);
            }

            if (m_Icon)
            {
                m_Icon.color = m_Color;
            }
        }
    }
}
