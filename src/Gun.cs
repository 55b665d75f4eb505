/*
 * Handles a weapon's firing. On Awake it finds a Missile under FirePos/Missile and a muzzle flash
 * under FirePos/Muzzle. Each frame, a caller passes AttackCheck whether the aim is on an enemy and
 * how far away it is. Within range, Fire adds frame time toward the shot interval. When ammo and
 * the interval allow, it spends one round, has the Missile cast its ray and shows the muzzle flash
 * for a moment.
 */
using UnityEngine;
using System.Collections;
public class Gun : MonoBehaviour {
    public AudioClip m_FireSound = null;
    public double    m_BulletSpeed = 0;  

    public Transform m_MuzzleFlash;
    protected Transform m_FirePos;

    /// <summary>
    /// Seconds add up only on frames where Fire runs, so time spent out of range or off target does
    /// not count toward the next shot.
    /// </summary>
    private float m_DelayCnt = 0;  
   
    public int m_BulletType       { get; set; }
    public int m_BulletMax        { get; set; }
    public int m_CurBulletNum     { get; set; }
    public float m_Power          { get; set; }
    public bool m_IsKnife         { get; set; }
    public Missile m_Missile      { get; set; }

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        Transform tr = transform.FindChild("FirePos/Missile");
        if (tr) m_Missile = tr.GetComponent<Missile>();

        Transform muzzle = transform.FindChild("FirePos/Muzzle");
        if (muzzle) m_MuzzleFlash = muzzle;
    }

	void OnDisable()
    {       
        if (m_MuzzleFlash)
        {
            m_MuzzleFlash.gameObject.SetActive(false);
        }

        if (m_Missile && m_Missile.m_Line)
        {
            m_Missile.m_Line.enabled = false;        
        }
    }

    public int AttackCheck(bool isEnemy, float distance)
    {
        if (isEnemy)
        {
            // The engagement distance is a tenth of the ray length: m_Range 300 fires at targets
            // up to 30 units away.
            float Range = m_Missile.m_Range * 0.1f;
            if (distance <= Range)
            {
                return Fire();
            }
        }

        return 0;
    }

    protected int Fire()
    {
        // 2 means in range but still waiting on ammo or the interval, 1 means a round was fired,
        // and AttackCheck returns 0 in every other case.
        int ret = 2;
        m_DelayCnt += Time.deltaTime;
        if (m_CurBulletNum > 0 && m_DelayCnt >= m_BulletSpeed)
        {
            m_CurBulletNum--;
            m_DelayCnt = 0.0f;
            
            m_Missile.FireMissile();           
            StartCoroutine(ShowMuzzleFlash());

            ret = 1;
        }

        return ret;
    }

   
    IEnumerator ShowMuzzleFlash()
    {        
        m_MuzzleFlash.gameObject.SetActive(true);
        yield return new WaitForSeconds(Random.Range(0.05f, 0.3f));
        m_MuzzleFlash.gameObject.SetActive(false);
    }
    
    public void AddBullet(int number)
    {
        m_CurBulletNum += number;
        // Caps the count at the maximum: with max 30, current 25 and number 10, the result is 30.
        if (m_CurBulletNum >= m_BulletMax)
        {
            m_CurBulletNum = m_BulletMax;
        }
    }
}
