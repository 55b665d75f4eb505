/*
 * A Notice variant for the reward panel. Awake binds the animator and text of Reward_Panel
 * instead, and collects the children of its Reward node so SetText can show and number the
 * matching item. The timed hide logic is inherited.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class RewardNotice : Notice
{
    List<Transform> m_ListItem = new List<Transform>();
    protected override void Awake()
    {
        this.transform.gameObject.SetActive(false);
        Transform notice = this.transform.FindChild("Reward_Panel");
        this.m_Ani = notice.GetComponent<Animator>();
        this.m_Ani.enabled = true;
        this.m_Text = notice.FindChild("Text").GetComponent<Text>();

        Transform item = notice.FindChild("Reward");

        for (int i = 0; i < item.childCount; i++)
        {
            m_ListItem.Add(item.GetChild(i));
        }
    }

    public void SetText(string itemName ,int itemVal)
    {
        // Negative values leave every item as it is.
        if (itemVal < 0)
            return;

        foreach (Transform trans in m_ListItem)
        {
            // Every child with this name is shown and set, and a name with no match changes
            // nothing.
            if (trans.name.Equals(itemName))
            {
                trans.gameObject.SetActive(true);
                Text text = trans.FindChild("Item/Number").GetComponent<Text>();
                text.text = itemVal.ToString();
            }
        }

    }

    public void AddRewardItem(string ItemName)
    {

    }
}
