/*
 * Alternate step sequence for the first tutorial on the same Lesson base. Learn prepares each
 * step, destroying a child of the tutorial fence for some of them, and UpdateLesson polls the
 * step's condition. Steps advance through target contacts, weapon choice and kill counts. The
 * final step closes the tutorial, opens the ResultBrige result and saves Tutorial = 1.
 */
using UnityEngine;

public class Lesson1_1_bakup : Lesson
{
    private enum eLesson : int
    {
        /// <summary>
        /// Values after eMove follow on from 1, so eAttackGun is 5, eAttackKnife 7, eHideOn 9 and
        /// eSceneMove 11.
        /// </summary>
        eNull = 0,
        eMove = 1,
        eMove2,
        eSurvivor,
        eAttack,
        eAttackGun,
        eKnife,
        eAttackKnife,
        eHide,
        eHideOn,
        eFinish,
        eSceneMove,
    };

    ResultBrige m_Result;
     
    void Start () {
        this.m_Result = GameObject.Find("AllClear").GetComponent<ResultBrige>();
    }
	
	public override void UpdateLesson () {
        if (this.m_LessonID == (int)eLesson.eMove)
        {
            TargetCheck();
        }
        else if (this.m_LessonID == (int)eLesson.eAttackGun)
        {
            LearnAttack();
        }
        else if (this.m_LessonID == (int)eLesson.eAttackKnife)
        {
            KnifeAttack();
        }
        else if (this.m_LessonID == (int)eLesson.eHideOn)
        {
            Hide();
        }
	}

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;
        if (lessonID == (int)eLesson.eMove)
        {
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);
            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eAttack)
        {
        }
        else if (lessonID == (int)eLesson.eAttackGun)
        {
            // Destroys the fence child named after the step number, here "5". This throws unless
            // m_TutorialFence was found in Awake and that child exists.
            Transform temp = this.m_TutorialFence.FindChild(lessonID.ToString());
            Destroy(temp.gameObject);

            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);

            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eKnife)
        {
        }
        else if (lessonID == (int)eLesson.eAttackKnife)
        {
            // Same fence removal with child "7". The Hide skill is registered before the step's
            // marker appears.
            Transform temp = this.m_TutorialFence.FindChild(lessonID.ToString());
            Destroy(temp.gameObject);

            TutorialSkill("Hide", "3");
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);

            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eHideOn)
        {
            // Removes fence child "9".
            Transform temp = this.m_TutorialFence.FindChild(lessonID.ToString());
            Destroy(temp.gameObject);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);
            if (this.m_TargetObj)
            {
                this.m_TargetObj.SetActive(true);
            }
        }
        else if (lessonID == (int)eLesson.eSceneMove)
        {
            // Closes the tutorial UI, opens the result and records the tutorial as done in user
            // data.
            this.m_Tutorial.gameObject.SetActive(false);
            this.m_Result.OpenResult();

            PlayerStats.Instance.Tutorial = 1;
            DataManager.Instance.SaveUserData("Tutorial", PlayerStats.Instance.Tutorial.ToString());
        }
    }

    void TargetCheck()
    {
        if (this.m_Target.m_Contact)
        {
            Reset();
            this.m_Finish = true;
            return;
        }
    }

    public void LearnAttack()
    {
        // Once a gun is held and the second marker still exists, the first marker is swapped for
        // the second; touching the second hides both. Any kill finishes the step, whatever the
        // markers show.
        if (WeaponMgr.Instance.m_CurGun && this.m_TargetObj2)
        {
            this.m_TargetObj.SetActive(false);
            this.m_TargetObj2.SetActive(true);
        }
        if (this.m_Target2.m_Contact)
        {
            this.m_TargetObj.SetActive(false);
            this.m_TargetObj2.SetActive(false);
        }

        if (GameUI.Instance.m_Kills > 0)
        {
            Reset();
            this.m_Finish = true;
            return;
        }
    }

    void KnifeAttack()
    {
        // Selecting the knife swaps the first marker for the second, and the second leads to the
        // third. The step finishes only after more than one kill: Kills = 1 keeps waiting, Kills =
        // 2 finishes.
        if (WeaponMgr.Instance.m_IsKnife && this.m_TargetObj2)
        {
            this.m_TargetObj.SetActive(false);
            this.m_TargetObj2.SetActive(true);
        }
        if (this.m_Target3.m_Contact)
        {
            this.m_TargetObj3.SetActive(false);
        }
        else if (this.m_Target2.m_Contact)
        {
            this.m_TargetObj2.SetActive(false);
            this.m_TargetObj3.SetActive(true);
        }

        if (GameUI.Instance.m_Kills > 1)
        {
            Reset();
            this.m_Finish = true;
        }
    }

    void Hide()
    {
        // Three-marker chain checked from last to first. Contact with the third marker resets the
        // UI and finishes the step.
        if (this.m_Target3.m_Contact)
        {
            this.m_TargetObj3.SetActive(false);
            Reset();
            this.m_Finish = true;
            return;
        }
        else if (this.m_Target2.m_Contact)
        {
            this.m_TargetObj2.SetActive(false);
            this.m_TargetObj3.SetActive(true);
        }
        else if (this.m_Target.m_Contact)
        {
            this.m_TargetObj.SetActive(false);
            this.m_TargetObj2.SetActive(true);
        }
    }
}
