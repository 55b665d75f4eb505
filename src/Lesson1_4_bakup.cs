/*
 * Alternate turret tutorial. Learn prepares the turret steps, granting the Turret1 skill and later
 * fence materials from a resource list. UpdateLesson finishes steps on target contact or inventory
 * clicks. Separately from the step, once no zombies remain it closes the tutorial and opens the
 * result screen.
 */
using UnityEngine;

public class Lesson1_4_bakup : Lesson
{
    private enum eLesson : int
    {
        /// <summary>
        /// eTurret1 is 2, eTurret2 3, eTurret3 4, eTurret4 5 and eFinish2 8.
        /// </summary>
        eNull = 0,
        eTurret,
        eTurret1,
        eTurret2,
        eTurret3,
        eTurret4,
        eTurret5,
        eFinish1,
        eFinish2,
    };

    ResultBrige m_Result;

	void Start () {
        // m_MiniMap comes from the TAG_MINIMAP lookup in Awake and must exist here.
        this.m_MiniMap.gameObject.SetActive(false);
        this.m_Result = GameObject.Find("AllClear").GetComponent<ResultBrige>();
	}
	
	public override void UpdateLesson () {
        if (this.m_LessonID == (int)eLesson.eTurret3)
        {
            if (this.m_Target.m_Contact)
            {
                this.Reset();
                this.m_Finish = true;
            }
        }
        else if (this.m_LessonID == (int)eLesson.eTurret2)
        {
            if (this.m_InvenUI.m_ClickCreate)
            {
                    this.m_TargetObj.SetActive(false);
                this.m_Finish = true;
            }
        }
        else if (this.m_LessonID == (int)eLesson.eTurret4)
        {
            if (this.m_InvenUI.m_ClickDone)
            {
                this.m_Finish = true;
            }
        }

        // Runs on every update whatever the step, clearing m_Quit and reopening the result while
        // the zombie count stays at or below zero.
        if (GameUI.Instance.m_ZombieNum <= 0)
        {
                this.m_Quit = false;
            this.m_Tutorial.gameObject.SetActive(false);
            this.m_Result.OpenResult();
        }
	}

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;
        if (lessonID == (int)eLesson.eTurret1)
        {
            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eTurret2)
        {
            this.m_NextBtn.gameObject.SetActive(false);
            TutorialSkill("Turret1", "1");
            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eTurret3)
        {
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);
            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eTurret4)
        {
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);
            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eFinish2)
        {

            // Resources.Load returns null if DropItem_Material is missing, and the loop below then
            // throws.
            ItemDataBaseList list = Resources.Load("DropItem_Material") as ItemDataBaseList;
            GameObject obj = GameObject.FindGameObjectWithTag("MainInventory");
            if (obj)
            {
                Inventory temp_Invne = obj.GetComponent<Inventory>();
                // Starts at index 1, so item 0 is not considered. Each fence material with
                // itemValue 5 is passed to SetMaterial with its name and that value, and the
                // inventory list is refreshed after each match.
                for (int i = 1; i < list.itemList.Count; i++)
                {
                    Item temp_Item = list.itemList[i];
                    if ((temp_Item.itemType == ItemType.UFPS_Fence_Material) && (temp_Item.itemValue == 5))
                    {
                        GameUI.Instance.SetMaterial(temp_Item.itemName, temp_Item.itemValue);
                        temp_Invne.updateItemList();
                    }
                }
            }


            this.m_CoverImg.gameObject.SetActive(false);
            // Set after the materials are granted; UpdateLesson clears it again once no zombies
            // remain.
            this.m_Quit = true;
        }
    }
}
