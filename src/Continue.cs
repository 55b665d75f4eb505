/*
 * Runs the continue panel that appears when it is enabled. OnEnable hides the main inventory and
 * offers either a free revive through the "Death" skill or a gold price. If gold is short, the
 * price turns red and Yes is disabled. OnYesButton spends the revive or the gold, triggers the
 * FadeIn animation and calls GameManager.ReStart. The animation's event then hides the panel and
 * brings the inventory back, while No leaves for the map select scene. The revive flag and the
 * price are static, so they carry over between instances and scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Continue : MonoBehaviour
{
    public Sprite m_Death;
    public Sprite m_GoldIcon;
    /// <summary>
    /// Set in Awake when the skill is active and cleared only after it is spent in OnYesButton.
    /// Until then, every later instance also offers the revive.
    /// </summary>
    private static bool m_bRisenSkill = false;

    private GameObject m_Inven;
    private Animator m_Ani;
    private GameManager m_GameMgr;
    private Color m_PriceColor;

    /// <summary>
    /// The price grows by 1000 after each paid continue. For example, at price 1000 with 2500 gold
    /// the player pays and keeps 1500, and the next offer costs 2000.
    /// </summary>
    static int m_Money;     // Gold

    void Awake()
    {
        if (PlayerStats.Instance.GetSkillActive("Death"))
        {
            m_bRisenSkill = true;
        }
        // Caches the label's authored color so OnEnable can restore it after a red warning.
        m_PriceColor = transform.FindChild("Panel/Panel_Money/money").GetComponent<Text>().color;
    }

    void Start()
    {
        m_Ani = GetComponent<Animator>();
        m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnEnable()
    {
        // The inventory is found once by tag and cached, because OnAnimationEvent needs the same
        // object to show it again.
        if (m_Inven == null)
        {
            m_Inven = GameObject.FindGameObjectWithTag("MainInventory");
        }
        m_Inven.SetActive(false);

        Transform panel = transform.FindChild("Panel");
        Transform panel_money = panel.FindChild("Panel_Money");
        Text txt_money = panel_money.FindChild("money").GetComponent<Text>();

        // 돈을 지불할 경우
        if (!m_bRisenSkill)
        {
            (panel_money.GetComponentInChildren<Image>()).sprite = m_GoldIcon;
            txt_money.text = m_Money.ToString() + "  Gold";
            // With too little gold, the price turns red and Yes is disabled; with enough, both are
            // restored.
            if (PlayerStats.Instance.Money < m_Money)
            {
                txt_money.color = Color.red;

                Button btn_yes = panel.FindChild("Button_Yes").GetComponent<Button>();
                btn_yes.interactable = false;
            }
            else
            {
                txt_money.color = m_PriceColor;
                panel.FindChild("Button_Yes").GetComponent<Button>().interactable = true;
            }
        }
        else 
        {
            (panel_money.GetComponentInChildren<Image>()).sprite = m_Death;
            txt_money.text = "The Revenant";
        }
    }

    public void OnYesButton()
    {
        // Both the flag and the live skill state must hold. If the skill is no longer active, the
        // call falls through to the gold branch.
        if (m_bRisenSkill && PlayerStats.Instance.GetSkillActive("Death"))     
        {
            m_Ani.SetTrigger("FadeIn");
            m_GameMgr.ReStart();
            m_bRisenSkill = false;
        }
        else if (PlayerStats.Instance.Money >= m_Money)
        {
            PlayerStats.Instance.Money -= m_Money;
            m_Ani.SetTrigger("FadeIn");
            m_GameMgr.ReStart();
            
            // The price rises only after a payment; a revive leaves it unchanged.
            m_Money += 1000;
        }
    }

    public void OnNoButton()
    {
        // Leaves for map select with half-second fade timings in black.
        AutoFade.LoadLevel((int)GameDefine.eSceneID.eMapSelect, 0.5f, 0.5f, Color.black);
    }

    public void OnAnimationEvent()
    {
        // Called from the fade animation, so the panel closes only once the fade reaches this
        // event.
        gameObject.SetActive(false);
        m_Inven.SetActive(true);
    }
}
