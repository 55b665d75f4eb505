/*
 * Plain record of a chapter ID, a stage ID and whether the stage is cleared.
 */
using UnityEngine;

public class StageInfo
{
    public int m_ChpaterID { get; set; }
    public int m_StageID { get; set; }
    public bool m_IsClear { get; set; }
}
