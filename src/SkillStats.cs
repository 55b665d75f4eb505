using UnityEngine;

/// <summary>
/// Skill stat values, reached through Instance.
/// </summary>
public class SkillStats : MonoBehaviour
{
    #region 스탯 역활
    // 생명력 Up
    public int LifeUp { get; set; }

    // 돈 찾기
    public int FindMoney { get; set; }

    // 돈 보너스
    public int BonusMoney { get; set; }

    // 라이플 파워 Up
    public int RiflePowerUp { get; set; }

    // 실프레이어 스팟에 따른 스턴 걸기
    public int Stun { get; set; }

    // 총알 Up
    public int BulletUp { get; set; }

    // 사격 범위 Up
    public int RangeUp { get; set; }

    // 마지막 그룹 조준 정보 2배
    public int Star2 { get; set; }

    // 캐릭터 이동 속도 Up
    public float SpeedUp { get; set; }

    // 승격 스킬
    public int RankUp { get; set; }
    #endregion

    #region 싱글톤
    private static SkillStats instance = null;

    public static SkillStats Instance
    {
        get
        {
            // An instance already in the scene is found first. If there is none, one is created
            // and kept across scene loads, so Instance is never null.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SkillStats)) as SkillStats;
            }

            // 최종 스킬 스탯 체크
            if (instance == null)
            {
                // 스킬 스탯이 없으면 새로 만들어서 반환한다.
                GameObject obj = new GameObject("SkillStats");
                instance = obj.AddComponent(typeof(SkillStats)) as SkillStats;
                DontDestroyOnLoad(obj);
            }

            return instance;
        }
    }
    #endregion
}
