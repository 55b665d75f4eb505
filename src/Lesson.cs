/*
 * Base MonoBehaviour for tutorial steps. Awake finds the shared tutorial UI, camera animator,
 * inventory, area manager, bombs and fence in the scene, and resolves a Target component under
 * each assigned target object. Subclasses override Learn to set up a numbered step and
 * UpdateLesson to poll that step's condition. They record the step in m_LessonID and signal
 * completion by setting m_Finish. Several checks call Reset before setting m_Finish, which shows
 * the Next button and cover image and hides the target markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lesson : MonoBehaviour {
    /// <summary>
    /// Resolved in Awake with GetComponentInChildren, which also searches m_TargetObj itself. It
    /// stays null when m_TargetObj is unassigned, so any check that reads m_Contact needs the
    /// matching object set in the inspector.
    /// </summary>
    public Target m_Target {
        set;
        get;
    }
    public Target m_Target2 {
        set;
        get;
    }
    public Target m_Target3 {
        set;
        get;
    }
    /// <summary>
    /// Set to true when the current step's condition is met; Reset does not clear it.
    /// </summary>
    public bool m_Finish {
        set;
        get;
    }
    public bool m_Quit {
        set;
        get;
    }
    public string m_TitleText;
    public string m_TitleTextEng;
    public string m_TitleTextJap;
    public string m_TitleTextChi;
    public string m_BodyText;
    public string m_BodyTextEng;
    public string m_BodyTextJap;
    public string m_BodyTextChi;
    public GameObject m_TargetObj;
    public GameObject m_TargetObj2;
    public GameObject m_TargetObj3;

    protected Transform m_SlotRoot;
    protected Tutorial m_Tutorial;
    protected Transform m_CoverImg;
    protected Transform m_NextBtn;
    protected Camera m_Camera;
    protected Inven_UI m_InvenUI;
    protected AreaManager m_Area;
    protected Bombs m_Bomb;
    protected Transform m_TutorialFence;
    protected GameObject m_MiniMap;
    protected Animator m_Ani;
    protected Transform m_TutorialPanel;
    /// <summary>
    /// Current step number, written by each subclass's Learn and compared against that subclass's
    /// own step enum; starts at 0.
    /// </summary>
    protected int m_LessonID = 0;

    void Awake() {
        // The TAG_GAMEUI, MainInventory and TAG_AREAMANAGER objects are dereferenced without
        // checks, so Awake throws if any of them is missing. The bombs, TutorialFence and Image
        // child are looked up optionally and leave their fields null when absent.
        GameObject gameUiObj = GameObject.FindGameObjectWithTag("TAG_GAMEUI");
        this.m_Tutorial = gameUiObj.transform.FindChild("Tutorail_Panel").GetComponent<Tutorial>();
        this.m_CoverImg = this.m_Tutorial.transform.FindChild("CoverImage");
        // Path lookup: Next_Button under the panel's Image child.
        this.m_NextBtn = this.m_Tutorial.transform.FindChild("Image/Next_Button");

        if (this.m_TargetObj) {
            this.m_Target = this.m_TargetObj.GetComponentInChildren<Target>();
        }

        if (this.m_TargetObj2) {
            this.m_Target2 = this.m_TargetObj2.GetComponentInChildren<Target>();
        }

        if (this.m_TargetObj3) {
            this.m_Target3 = this.m_TargetObj3.GetComponentInChildren<Target>();
        }

        // The animator is on the main camera or one of its parents. Subclasses set its bool
        // parameters and toggle its enabled flag to run step animations.
        this.m_Camera = Camera.main.transform.GetComponent<Camera>();
        this.m_Ani = this.m_Camera.GetComponentInParent<Animator>();
        Transform MainInventoryObj = GameObject.FindGameObjectWithTag("MainInventory").transform;
        this.m_SlotRoot = MainInventoryObj.FindChild("Slots - Inventory");
        this.m_InvenUI = MainInventoryObj.GetComponent<Inven_UI>();
        this.m_Area = GameObject.FindGameObjectWithTag("TAG_AREAMANAGER").GetComponent<AreaManager>();

        GameObject bombObj = GameObject.FindGameObjectWithTag("TAG_BOMBS");
        if (bombObj) {
            this.m_Bomb = bombObj.GetComponent<Bombs>();
        }
        GameObject fenceObj = GameObject.Find("TutorialFence");
        if (fenceObj) {
            this.m_TutorialFence = fenceObj.transform;
        }
        this.m_MiniMap = GameObject.FindGameObjectWithTag("TAG_MINIMAP");

        Transform imgObj = this.m_Tutorial.transform.FindChild("Image");
        if (imgObj) {
            this.m_TutorialPanel = imgObj;
        }
    }

    public virtual void UpdateLesson() {

    }

    public virtual void Learn(int lessonID) {

    }

    /// <summary>
    /// Checks the targets from last to first. Touching the third hides the whole tutorial panel,
    /// touching the second hides its own marker, and touching the first reveals the second. If the
    /// first and second both report contact in one call, the second is hidden and then shown again,
    /// because the first check runs last. Needs all three target objects assigned.
    /// </summary>
    void Result() {
        if (this.m_Target3.m_Contact) {
            this.m_Tutorial.gameObject.SetActive(false);
        }
        if (this.m_Target2.m_Contact) {
            this.m_TargetObj2.SetActive(false);
        }

        if (this.m_Target.m_Contact) {
            this.m_TargetObj2.SetActive(true);
        }
    }

    /// <summary>
    /// Finishes when the third target is touched, after Reset has hidden the markers. Contact with
    /// the first or second target only hides that marker.
    /// </summary>
    void Bomb() {
        if (this.m_Target3.m_Contact) {
            this.Reset();
            this.m_Finish = true;
            this.m_TargetObj3.SetActive(false);
        }
        if (this.m_Target2.m_Contact) {
            this.m_TargetObj2.SetActive(false);
        }

        if (this.m_Target.m_Contact) {
            this.m_TargetObj.SetActive(false);
        }
    }

    /// <summary>
    /// Finishes once the bomb counter reaches zero or below. m_Bomb is null unless a TAG_BOMBS
    /// object was found in Awake.
    /// </summary>
    void Bomb2() {
        if (this.m_Bomb.m_Count <= 0) {
            this.Reset();
            this.m_Finish = true;
        }
    }

    /// <summary>
    /// Hides the first target once the area timer reaches zero, and finishes at seven or more
    /// kills: 6 kills keeps waiting, 7 finishes.
    /// </summary>
    void Time() {
        if (this.m_Area.m_Timer.m_CurTime <= 0) {
            this.m_TargetObj.SetActive(false);
        }
        if (GameUI.Instance.m_Kills >= 7) {
            this.Reset();
            this.m_Finish = true;
        }
    }

    /// <summary>
    /// ClickDone takes priority and finishes the step. Otherwise, contact with the second target
    /// moves the marker on to the third. A create click, while the second object still exists,
    /// swaps the first marker for the second.
    /// </summary>
    void Turret() {
        if (this.m_InvenUI.m_ClickDone) {
            this.Reset();
            this.m_Finish = true;
        } else {
            if (this.m_Target2.m_Contact) {
                this.m_TargetObj2.SetActive(false);
                this.m_TargetObj3.SetActive(true);
            } else if (this.m_InvenUI.m_ClickCreate && this.m_TargetObj2) {
                this.m_TargetObj.SetActive(false);
                this.m_TargetObj2.SetActive(true);
            }
        }
    }

    void Turret2() {
        if (this.m_InvenUI.m_BuildObj.m_IsComplete) {
            this.Reset();
            this.m_Finish = true;
        }
    }

    /// <summary>
    /// Restores the Next button and cover image and hides each assigned target object. The null
    /// checks let lessons with fewer than three targets call it.
    /// </summary>
    public void Reset() {
        this.m_NextBtn.gameObject.SetActive(true);
        this.m_CoverImg.gameObject.SetActive(true);

        if (this.m_TargetObj) {
            this.m_TargetObj.SetActive(false);
        }
        if (this.m_TargetObj2) {
            this.m_TargetObj2.SetActive(false);
        }
        if (this.m_TargetObj3) {
            this.m_TargetObj3.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a new GameObject, adds a Skill to it, marks the skill active, renames the object to
    /// skillName and registers the skill with PlayerStats through SetSkillTable.
    /// </summary>
    protected void TutorialSkill(string skillName, string slotNum) {
        GameObject skillObj = new GameObject("Skill");
        Skill skill = skillObj.AddComponent(typeof(Skill)) as Skill;
        skill.m_Active = true;
        skill.transform.name = skillName;
        skill.SetActive(true);
        PlayerStats.Instance.SetSkillTable(skill);
    }
}
