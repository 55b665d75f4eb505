/*
 * Runs a survivor NPC on AIAction. OnEnable fills the HP bar and starts a loop that calls AIUpdate
 * every tick. State changes, collisions and sight triggers are ignored during TheaterMgr playback.
 * It loses HP to a zombie hand only when that zombie is in ATTACK, and to ranged projectiles by
 * their truncated AttackCollision.m_Power. At 0 HP it lowers the survivor count, enters DIE and
 * leaves GameManager.m_ListTr.
 */
using UnityEngine;
using System.Collections;

public class NPC : AIAction 
{
    private HitEffect m_Effect;

    private EnmeyHpBar m_HpBar;
    private GameManager m_GameMgr;

    WaitForSeconds coroutingWait = new WaitForSeconds(0.001f);

	void Awake ()
	{
        Init();
        m_Effect = GetComponent<HitEffect>();
        // Requires an object named GameManager in the scene; its m_ListTr is updated when this NPC
        // dies.
        m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

    protected override void CheckState(int state, Vector3 targetPos)
    {
        if (!TheaterMgr.Instance.IsPlaying())
        {
            Action(state, targetPos);
        }
    }

    void OnEnable()
    {
        m_PreTarget = transform.position;
        Transform hpPos = transform.FindChild("HPBarPos/Canvas/Objecct_Hp_Panel");
        if (hpPos)
        {
            m_HpBar = hpPos.GetComponent<EnmeyHpBar>();
            m_HpBar.SetHp((int)m_AIState.m_HP);
        }
        Coroutine();
        StartCoroutine("UpdateCoroutine");
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return coroutingWait;
            AIUpdate();
        }
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (!TheaterMgr.Instance.IsPlaying())
        {
            if (coll.collider.tag.Equals("TAG_HAND"))
            {
                // The hand's AIData is found through its parents; a hit from a zombie that is not
                // in ATTACK does nothing.
                AIData.eAniState state = coll.transform.GetComponentInParent<AIData>().m_AniState;
                if (state == AIData.eAniState.ATTACK)
                {
                    GameUI.Instance.Notice("Survivor: We are under attack!", 32);
                    int power = coll.collider.GetComponentInParent<AIData>().m_Power;
                    m_AIState.m_HP -= power;

                    // Both paths lower m_HP, which decides the death; the bar is the controller's.
                    m_HpBar.SetFillAmout(-power, false);

                    ContactPoint[] contacts = coll.contacts;
                    m_Effect.Effect(contacts[0].point, this.transform);

                    if (m_AIState.m_HP <= 0)
                    {
                        GameUI.Instance.SetSuvivorNum(-1);
                        CheckState((int)AIData.eAniState.DIE, Vector3.zero);

                        //NPC가 죽었으면 리스트에서도 NPC 제거
                        m_GameMgr.m_ListTr.Remove(this.transform);
                    }
                }
            }
            else if (coll.collider.tag.Equals("TAG_ATTACKOBJ"))
            {
                AttackCollision attack = coll.transform.GetComponent<AttackCollision>();

                GameUI.Instance.Notice("Survivor: We are under attack!", 32);

                // The float power is truncated, e.g. 12.8 becomes 12 HP.
                int power = (int)attack.m_Power;
                m_AIState.m_HP -= power;
                m_HpBar.SetFillAmout(-power);

                // Destroy is deferred to the end of the frame, so coll.contacts can still be read
                // after this call.
                Destroy(coll.gameObject);

                ContactPoint[] contacts = coll.contacts;
                m_Effect.Effect(contacts[0].point, this.transform);

                if (m_AIState.m_HP <= 0)
                {
                    GameUI.Instance.SetSuvivorNum(-1);
                    CheckState((int)AIData.eAniState.DIE, Vector3.zero);
                    m_GameMgr.m_ListTr.Remove(this.transform);
                }
            }

            // Obstacle handling runs for every collision outside theater playback, after any
            // damage above.
            CollisionObstacle(coll);
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (!TheaterMgr.Instance.IsPlaying())
        {
            TriggerPlayer(coll);
        }
    }
}
