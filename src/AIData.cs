/*
 * Holds one AI character's tunable data and current state: the animation state enum that AI code
 * compares against, the enemy type used to pick models and respawn names, and stats such as HP,
 * power and speeds that AIRespawn overwrites per area.
 */
using UnityEngine;

public class AIData : MonoBehaviour
{
    public enum eAniState
    {
        IDLE = 0,
        WALK,
        TRACE,
        ATTACK,
        DIE,
        FIND,
        FINDRUN,
        MISS,
        DOWN,
        DAMAGE,
        STANDUP,
        EAT,
        ASSASSINATION, //암살
        CRAWL,
        RESET
    }

    public enum eType
    {
        NULL = 0,
        ZOMBIE,
        MELTY_ZOMBIE,
        TYRANT_ZOMBIE,
        REAPER_ZOMBIE
    }

    public eAniState m_AniState;
    public eType m_Type;
    public float m_HP;

    public int m_Power;
    public float m_WalkSpeed;
    public float m_RunSpeed;
    public float m_TraceSpeed;
    public float m_AttackDis;
    public int m_AttackSence;
    public float m_AttackSpeed;
    public int m_Priority;
    public Transform m_Target { get; set; }
    public float m_TraceTime;
    public float m_FindTime;

}
