/*
 * Inspector data for one area's result: reward amounts, item names and the limits the result
 * screen grades against.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultData : MonoBehaviour
{
    public int m_AreaID;
    /// <summary>
    /// Grades rise with value, from D = 0 to S = 4; the result screen compares and increments them
    /// as integers.
    /// </summary>
    public enum E_Grade
    {
        E_GRADE_D,
        E_GRADE_C,
        E_GRADE_B,
        E_GRADE_A,
        E_GRADE_S,
        MAX
    }

    public int m_Exp;
    public int m_Money;
    public string m_Item;
    public string m_Item1;
    public string m_Item2;
    public string m_Item3;

    public int m_ZombieMax;
    public float m_AlertMax;

    public int m_TimeMax;
    public float m_TimeGrade;

    public List<string> m_ItemList = new List<string>();

    public int GetExp()
    {
        return m_Exp;
    }

    public int GetMoney()
    {
        return m_Money;
    }
}
