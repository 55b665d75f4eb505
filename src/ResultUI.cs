/*
 * Drives the mission result panel. OnEnable starts a ten-second timer back to the main scene.
 * OnEventOpend unlocks the next stage, fills the alert and time rows, grades the run and pays the
 * reward. The grade comes from the time taken on kill stages, or from the alert count otherwise,
 * and a skill may raise it one step. It is kept in m_TotlaGrade, which RewardItem uses to scale
 * money and experience before crediting the money to PlayerStats and saving it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class ResultUI : MonoBehaviour
{
    ResultData m_Data;
    Transform m_ResultRoot;
    Text m_ResultText;

    Transform m_RewardRoot;
    Text m_GradeText;
    ResultData.E_Grade m_Grade;

    AreaManager m_AreaMgr;
    /// <summary>
    /// Set by the safe zone before the panel opens; m_Time is in whole seconds.
    /// </summary>
    public int m_Alert { get; set; }
    public int m_Time { get; set; }
    public int m_Kill { get; set; }
    /// <summary>
    /// Selects time grading instead of alert grading.
    /// </summary>
    public bool m_KillStage;

    ControllerManager m_CtrlMgr;

    /// <summary>
    /// Grade index from the last CalculationGrade call, read by RewardItem and SetMoeny.
    /// </summary>
    int m_TotlaGrade;

    Text m_MoneyText;
    Text m_ExpText;
    bool m_Shared;
    // Use this for initialization
    void Start()
    {
        m_GradeText = transform.FindChild("Reward/Reward_Panel/Grade").GetComponentInChildren<Text>();
        m_ResultRoot = transform.FindChild("Result/Info");
        m_Data = GetComponent<ResultData>();

        m_RewardRoot = transform.FindChild("Reward/Reward_Panel/Reward_Item");
        m_MoneyText = m_RewardRoot.FindChild("Money/Num").GetComponent<Text>();
        m_ExpText = m_RewardRoot.FindChild("Exp/Num").GetComponent<Text>();

        m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();
        m_AreaMgr = GameObject.FindGameObjectWithTag("TAG_AREAMANAGER").GetComponent<AreaManager>();



    }

    private float m_Count;

    void OnEnable()
    {
        StartCoroutine(LoadScene());
    }

    public void OnClickImpressing()
    {
        // Coins are added and saved before sharing, whether permission is granted or not, on the
        // first press of this result only.
        if (!m_Shared)
        {
            m_Shared = true;
            PlayerStats.Instance.Money += 1000;
            DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());
        }

        if (StuckPixel.SPAndroidShare.CheckPermissions())
        {
            StuckPixel.SPAndroidShare.ShareScreenshot("사리드 좀비", "좀비로 부터 살아남아라!", false, true);
        }
        else
        {
            StuckPixel.SPAndroidShare.AskPermission();
        }

    }

    void ResultText()
    {
        if (m_ResultRoot == null)
            return;

        for (int i = 0; i < m_ResultRoot.childCount; i++)
        {
            Transform t = m_ResultRoot.GetChild(i);
            if (t.name.Equals("Alert_Info"))
            {
                Text num = t.FindChild("Panel/Num").GetComponent<Text>();
                num.text = m_Alert.ToString();
            }
            else if (t.name.Equals("Time_Info"))
            {
                // For example, 125 seconds gives 2 and 5, shown as 2:05.
                int minute = m_Time / 60;
                int second = m_Time % 60;
                Text num = t.FindChild("Panel/Num").GetComponent<Text>();
                num.text = minute.ToString() + ":" + second.ToString("00");
            }
        }
    }

    public void OnEventOpend()
    {
        // Without ResultData on this object, nothing is graded or paid.
        if (m_Data == null)
            return;

        PlayerStats.Instance.UnLockNextStage();

        //SoundMgr 결과
        m_CtrlMgr.m_CurPlayer.m_Audio.Pause();
        SoundMgr.Instance.Result();

        ResultText();

        // Must run before RewardItem, which reads the grade it stores.
        string grade = CalculationGrade();

        m_GradeText.text = grade;

        RewardItem();
    }

    private int TopGradeBonus(int grade)
    {
        int addMoney = 0;
        // Only an S grade with skill Money1 active gets the extra amount from SkillData.
        if (grade == (int)ResultData.E_Grade.E_GRADE_S && PlayerStats.Instance.GetSkillActive("Money1"))
        {
            addMoney = SkillData.GetSkill2("Money");
        }

        return addMoney;
    }

    void RewardItem()
    {
        int money = m_Data.GetMoney();
        int exp = m_Data.GetExp();

        // Lower grades keep a fraction: A a half, B a third, C a quarter, D a fifth. Integer
        // division is used, so money 1000 at B gives 333; S keeps the full amount.
        if (m_TotlaGrade == (int)ResultData.E_Grade.E_GRADE_A)
        {
            money /= 2;
            exp /= 2;

        }
        else if (m_TotlaGrade == (int)ResultData.E_Grade.E_GRADE_B)
        {
            money /= 3;
            exp /= 3;
        }
        else if (m_TotlaGrade == (int)ResultData.E_Grade.E_GRADE_C)
        {
            money /= 4;
            exp /= 4;

        }
        else if (m_TotlaGrade == (int)ResultData.E_Grade.E_GRADE_D)
        {
            money /= 5;
            exp /= 5;
        }
        // This method only displays experience; money is credited below.
        m_ExpText.text = exp.ToString();

        if (m_TotlaGrade == (int)ResultData.E_Grade.E_GRADE_S && GameUI.Instance.m_Kills == 0)
        {
            StageInfo stageInfo = PlayerStats.Instance.m_CurStageInfo;
            // The doubled SS reward needs an S grade, no kills, a chapter of 3 or later and a
            // stage ID of at least 1. For example, GameUI money 200, reward 1000 and no bonus give
            // (200 + 1000 + 0) * 2 = 2400.
            if (stageInfo.m_ChpaterID >= 3 && stageInfo.m_StageID >= 1)
            {
                SoundMgr.Instance.SSGradd();
                int addMoney = TopGradeBonus(m_TotlaGrade);
                int setMoney = (GameUI.Instance.m_Money + money + addMoney) * 2;
                m_MoneyText.text = setMoney.ToString();
                m_GradeText.text = "SS";
                PlayerStats.Instance.Money += setMoney;
                DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());
            }
            else
            {
                SetMoeny(money);
            }
        }
        else
        {
            SetMoeny(money);
        }


    }

    void SetMoeny(int money)
    {
        int addMoney = TopGradeBonus(m_TotlaGrade);
        // Money picked up during the run is added to the scaled reward and the bonus, then the
        // total is credited and saved.
        int setMoney = GameUI.Instance.m_Money + money + addMoney;
        m_MoneyText.text = setMoney.ToString();
        PlayerStats.Instance.Money += setMoney;
        DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());
    }
    string CalculationGrade()
    {
        string grade = string.Empty;
        int totalGrade = 0;

        if (!this.m_KillStage)
        {
            // m_AlertMax is truncated to int.
            totalGrade = CheckAlertGrade(m_Alert, (int)m_Data.m_AlertMax);
        }

        else
        {
            totalGrade = CheckTimeGrade(m_Time, m_Data.m_TimeMax);
        }

        // RankUp lifts any grade below S by one step, so D becomes C and A becomes S.
        if (PlayerStats.Instance.GetSkillActive("RankUp") && totalGrade != (int)ResultData.E_Grade.E_GRADE_S)
        {
            totalGrade++;
        }

        m_TotlaGrade = totalGrade;

        if (totalGrade == (int)ResultData.E_Grade.E_GRADE_S)
        {
            grade = "S";
        }
        else if (totalGrade == (int)ResultData.E_Grade.E_GRADE_A)
        {
            grade = "A";
        }
        else if (totalGrade == (int)ResultData.E_Grade.E_GRADE_B)
        {
            grade = "B";
        }
        else if (totalGrade == (int)ResultData.E_Grade.E_GRADE_C)
        {
            grade = "C";
        }
        else if (totalGrade == (int)ResultData.E_Grade.E_GRADE_D)
        {
            grade = "D";
        }

        return grade;

    }

    int CheckTimeGrade(int val, int max)
    {
        int value;

        // Thresholds step down by a tenth of max per grade. With m_TimeGrade 0.8 and max 300, S
        // needs at least 240 seconds, A 210, B 180 and C 150, and any other non-negative time is
        // D.
        value = (int)(m_Data.m_TimeGrade * max);
        if (val >= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_S;
            return (int)m_Grade;
        }

        value = (int)((m_Data.m_TimeGrade - 0.1f) * max);
        if (val >= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_A;
            return (int)m_Grade;
        }
        value = (int)((m_Data.m_TimeGrade - 0.2f) * max);
        if (val >= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_B;
            return (int)m_Grade;
        }
        value = (int)((m_Data.m_TimeGrade - 0.3f) * max);
        if (val >= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_C;
            return (int)m_Grade;
        }

        if (val >= 0)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_D;
            return (int)m_Grade;
        }

        // Negative times reach here and get 0, the same value as D.
        return 0;
    }

    int CheckAlertGrade(int val, int max)
    {
        int value;

        // S allows up to max alerts, and each lower grade allows one more. With max 2: S up to 2,
        // A at 3, B at 4, C at 5, D above.
        value = 0 + max;
        if (val <= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_S;
            return (int)m_Grade;
        }

        value = 0 + max + 1;
        if (val <= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_A;
            return (int)m_Grade;
        }
        value = 0 + max + 2;
        if (val <= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_B;
            return (int)m_Grade;
        }
        value = 0 + max + 3;
        if (val <= value)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_C;
            return (int)m_Grade;
        }

        if (val >= 0)
        {
            m_Grade = ResultData.E_Grade.E_GRADE_D;
            return (int)m_Grade;
        }

        return 0;
    }
    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(10);
        // Leaves for the main scene ten seconds after the panel is enabled, whether or not the
        // player presses a button.
        AutoFade.LoadLevel((int)Scene.SCENE_MAIN, 0.5f, 0.5f, Color.black);


    }

    public void OnClickExit()
    {
        SoundMgr.Instance.ClickSound();
        // The same load as the timer does, done at once.
        AutoFade.LoadLevel((int)Scene.SCENE_MAIN, 0.5f, 0.5f, Color.black);
    }
}
