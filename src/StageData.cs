/*
 * Holds one stage's inspector-set values for its name, chapter, map image and clear results; it
 * has no behavior of its own.
 */
using UnityEngine;

public class StageData : MonoBehaviour
{
    [SerializeField]
    public string m_StageName;

    [SerializeField]
    public int m_ChpaterID;

    [SerializeField]
    public Sprite m_MapImg;

    [SerializeField]
    public string m_ClearRank;

    [SerializeField]
    public int m_Alert;

    [SerializeField]
    public int m_ClearTime;

    [SerializeField]
    public int m_ClearMoney;

    [SerializeField]
    public bool m_IsKillStage;

}
