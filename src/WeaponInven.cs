/*
 * Works on the main inventory's slot list, found by tag at Start. InventorySlotActivity turns on
 * each slot's SlotCover when the slot's item name is in m_ListItem and turns it off otherwise.
 * SkillActivity creates an active Skill object with a given name and registers it with
 * PlayerStats.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeaponInven : MonoBehaviour {
    protected Transform m_SlotRoot = null;
    public List<string> m_ListItem = new List<string>();

    void Start()
    {
        Transform tr = GameObject.FindGameObjectWithTag("MainInventory").transform;
        m_SlotRoot   = tr.FindChild("Slots - Inventory");        
    }

    void InventorySlotActivity()
    {
        // Starts at index 1, so the first child is skipped. The path uses the index as a child
        // name, so slots must be named with their numbers.
        for (int i = 1; i < m_SlotRoot.childCount; ++i)
        {
            string path      = i + "/Item/SlotCover";
            Transform tr     = m_SlotRoot.FindChild(path);
            ItemOnObject obj = tr.parent.GetComponent<ItemOnObject>();
            // Matches on the GameObject name of the item that holds ItemOnObject.
            if (m_ListItem.Contains(obj.name))
            {
                tr.gameObject.SetActive(true);
            }
            else
            {
                tr.gameObject.SetActive(false);
            }
        }
    }

    void SkillActivity(string skillName)
    {        
        // Each call creates a new GameObject, which is then renamed to the skill name.
        GameObject go = new GameObject("Skill");
        Skill skill = go.AddComponent(typeof(Skill)) as Skill;


        skill.m_Active = true;
        skill.transform.name = skillName;
        skill.SetActive(true);

        PlayerStats.Instance.SetSkillTable(skill);
    }
}
