/*
 * Grants an area's clear rewards from the AreaInfo on child number areaID, so child order must
 * match area IDs; gold is shown and added to money, experience is only shown.
 */
using UnityEngine;

public class AreaClearBonusUI : MonoBehaviour {
	
	public void AreaBonuse(int areaID)
    {
        AreaInfo areaInfo = transform.GetChild(areaID).GetComponent<AreaInfo>();

        if (areaInfo.m_RewardGold > 0)
        {
            GameUI.Instance.RewardItem("Reward_Gold", areaInfo.m_RewardGold);
            GameUI.Instance.SetMoney(areaInfo.m_RewardGold);
        }

        if (areaInfo.m_RewardExp > 0)
        {
            GameUI.Instance.RewardItem("Reward_Exp", areaInfo.m_RewardExp);
        }
    }
}
