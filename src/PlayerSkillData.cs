using UnityEngine;

public class PlayerSkillData
{
	public bool m_SkillActive;	// 스킬 사용 유무
	public float m_SkillVal;	// 스킬 값
}
