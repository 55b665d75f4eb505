using UnityEngine;
using UnityEngine.UI;

public class DamageNumber : MonoBehaviour
{
    /// <summary>
    /// Static index shared by all instances, so successive hits cycle through Root's children in
    /// turn.
    /// </summary>
    private static int m_ID = 0;

    public Color m_NormalColor;

    private Text m_Text;
    private Animator m_Ani;
    private Transform m_Canvas;
    private Transform m_MainCamera;
    private Transform m_Root;

    void Start()
    {
        m_Canvas = transform.FindChild("Canvas");
        m_Root = m_Canvas.FindChild("Root");
        m_MainCamera = Camera.main.transform;
    }

    void Update()
    {
        if (m_Ani && m_Text)
        {
            m_Canvas.LookAt(m_MainCamera);
        }
    }

    public int Damage(int dmg, int critical, bool disableCritical = false)
    {
        // Must run first: it chooses the m_Text that Critical colours and SetText fills.
        RandomText();
        int dam = Critical(critical, dmg, disableCritical);
        SetText(dam);

        return dam;     // TurretShooter에서 출력에 쓰기위해
    }

    // 데미지 텍스트 종류 중 하나를 고른다
    void RandomText()
    {
        // ID값이 최대길이를 넘어가면
        if (m_ID >= m_Root.childCount)
        {
            m_ID = 0;                               // id를 다시 0으로 초기화.
        }

        Transform child = m_Root.GetChild(m_ID);
        m_Ani = child.GetComponent<Animator>();
        m_Text = child.GetComponent<Text>();

        // Trigger names follow the child index, so child 0 needs a Dmg0 trigger, and so on.
        m_Ani.enabled = true;
        m_Ani.SetTrigger("Dmg" + m_ID.ToString());
        ++m_ID;
    }

    // 실제 데미지 수치 출력
    void SetText(int dmg)
    {
        // The upper bound is exclusive, so the digit is 0 to 8. A damage of 25 shows as 25.0 to
        // 25.8.
        int digit = Random.Range(0, 9);
        m_Text.text = dmg.ToString() + "." + digit.ToString();
        m_Text.enabled = true;
    }

    // 데미지 수치에도 크리티컬 여부에 따라 데미지 텍스트 색깔을 바꾼다.
    int Critical(int critical, int dmg, bool disableCritical)
    {
        // 크리티컬이 불가능한 경우엔 데미지 그대로 출력.
        if (disableCritical)
        {
            m_Text.color = m_NormalColor;
            return dmg;
        }

        // i runs 0 to 99 and is compared with <. Critical 10 hits on 10 of 100 rolls, 0 never
        // hits, and 100 or more always hits.
        int i = Random.Range(0, 100);
        // 크리티컬
        if (i < critical)
        {
            dmg *= 2;                                   
            m_Text.color = Color.red;                   // 데미지 2배
            return dmg;
        }
        m_Text.color = Color.yellow;
        return dmg;
    }
}
