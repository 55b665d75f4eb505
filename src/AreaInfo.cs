using UnityEngine;
using System.Collections.Generic;

public class AreaInfo : MonoBehaviour {

    public int m_AreaID;
    
    //적 몬스터 리스폰
    [HideInInspector]
    public float m_RespawnTime_Enemy;
    /// <summary>
    /// Range of respawn delays; m_RespawnTime_Enemy holds the current value and is hidden from the
    /// Inspector.
    /// </summary>
    public float m_RespawnMin_Enemy;
    public float m_RespawnMax_Enemy;
    public int m_RespawnPosID_Enemy;        // 적의 리스폰 포지션 ID
    public int m_RespawnCount_Enemy;        // 적의 리스폰 수
    public List<string> m_RespawnList_Enemy = new List<string>();   //적이 리스폰 시킬 몬스터 목록
 

    //지역별 리워드 ( 돈, 경험치 )
    public int m_RewardGold;            //돈             
    public int m_RewardExp;             //경험치
    public int m_RewardSurvivor;
    public string m_RewardItem = string.Empty;     //획득한 아이템

    
    //아이템 리스폰
    public int m_RespawnCount_Item;         // 아이템 갯수


    //NPC 및 구조대 대기시간
    public int m_Timer;

    /// <summary>
    /// Per-type stats used by AIRespawn: Z plain, M melty, R reaper, T tyrant.
    /// </summary>
    public int m_ZHp;
    public int m_ZPower;
    public float m_ZWalkSpeed;
    public float m_ZRunSpeed;

    public int m_MHp;
    public int m_MPower;
    public float m_MWalkSpeed;
    public float m_MRunSpeed;

    public int m_RHp;
    public int m_RPower;
    public float m_RWalkSpeed;
    public float m_RRunSpeed;

    public int m_THp;
    public int m_TPower;
    public float m_TWalkSpeed;
    public float m_TRunSpeed;

    //캠프 (좀비를 타겟으로 할 건지) 설정
    public bool m_IsTargetBaseCamp { get; set; }
    public bool m_IsExposure { get; set; }

    //타이머 끝나면 이동(에리어)의 최대 몇 곳으로 갈 건지
    public int m_MoveCount;

    //해당 에리어 클리어 유무
    public bool m_Clear { get; set; }
}
