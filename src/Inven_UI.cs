/*
 * Drives the build and inventory buttons. A create click, allowed only when the matching skill is
 * active and no build object is stopped, shows Build_Panel and instantiates a Resources prefab as
 * the current build object. Rotation turns it in 90 degree steps until it is complete. Done tries
 * Building and on success consumes the item, advances the turret ID and hides the panel, while
 * cancel undoes a stopped build. ActiveInven marks the inventory slot holding a given item.
 */
using UnityEngine;

public class Inven_UI : MonoBehaviour
{
    public bool m_ClickCreate
    {
        get; set;
    }

    public bool m_ClickDone
    {
        get; set;
    }

    public Build m_BuildObj
    {
        get; set;
    }

    public int m_TurretID
    {
        get; set;
    }

    public ConsumeItem m_ConsumeItem
    {
        get; set;
    }

    private Transform m_Tr;
    private Transform m_BuildPanel;
    private float m_Angle = 0f;
    private Inventory m_Inven;

    void Awake()
    {
        GameObject uiContainer = GameObject.FindGameObjectWithTag("TAG_GAMEUI");
        m_BuildPanel = uiContainer.transform.FindChild("Build_Panel");
    }

    void Update()
    {

    }

    public void OnClickCreateWall(string resName)
    {
        bool skillActive = PlayerStats.Instance.GetSkillActive("Fence1");
        if (skillActive == false)
        {
            return;
        }

        // A build object in the stopped state blocks creating another one.
        if (m_BuildObj && m_BuildObj.m_IsBuildStop)
        {
            return;
        }

        m_BuildPanel.gameObject.SetActive(true);

        GameObject newObj = Instantiate(Resources.Load(resName), Vector3.zero, Quaternion.identity) as GameObject;

        m_BuildObj = newObj.GetComponent<DragWalls>();
        m_BuildObj.m_Obj = newObj;
        m_Tr = newObj.transform;
    }

    public void OnClickCreateTurret(string resName)
    {
        bool skillActive = PlayerStats.Instance.GetSkillActive("Turret1");
        if (skillActive == false)
        {
            return;
        }

        if (m_BuildObj && m_BuildObj.m_IsBuildStop)
        {
            return;
        }

        m_BuildPanel.gameObject.SetActive(true);

        GameObject newObj = Instantiate(Resources.Load(resName), Vector3.zero, Quaternion.identity) as GameObject;

        // The running m_TurretID suffix names each turret, e.g. resName "Turret" with ID 2 gives
        // "Turret2"; the ID only grows after a successful OnClickDone.
        newObj.name = resName + m_TurretID;
        m_BuildObj = newObj.GetComponent<Turret_Normal>();
        m_BuildObj.m_Obj = newObj;
        m_Tr = newObj.transform;

        // Only turret creation raises m_ClickCreate; nothing in this class clears it.
        m_ClickCreate = true;
    }

    public void ActiveInven(Inventory inven, Item item)
    {
        for (int i = 0; i < inven.SlotContainer.transform.childCount; i++)
        {
            Transform itemTf = inven.SlotContainer.transform.GetChild(i);
            // Empty slots are skipped; for filled ones the item object's fifth child is activated
            // only where its item equals the given item.
            if (itemTf.childCount != 0)
            {
                Transform childTf = itemTf.GetChild(0);
                Item itemIn = childTf.GetComponent<ItemOnObject>().item;
                if (itemIn.Equals(item))
                {
                    childTf.GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    childTf.GetChild(4).gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnClickRoation()
    {
        if (m_BuildObj && !m_BuildObj.m_IsComplete)
        {
            // m_Angle carries over between build objects, so the yaw set is the running total,
            // e.g. 90, 180, 270, 360.
            m_Angle += 90f;
            if (m_Tr)
            {
                m_Tr.transform.eulerAngles = new Vector3(0f, m_Angle, 0f);
            }
        }
    }

    public void OnClickDone()
    {
        if (m_BuildObj && m_BuildObj.m_Obj)
        {
            // The item is consumed and the ID advanced only when Building returns true;
            // m_ClickDone is set either way.
            if (m_BuildObj.Building())
            {
                m_ConsumeItem.runItem();
                m_TurretID++;
                m_BuildPanel.gameObject.SetActive(false);
            }
        }
        m_ClickDone = true;
    }

    public void OnClickCancle()
    {
        if (m_BuildObj && m_BuildObj.m_IsBuildStop)
        {
            m_BuildObj.BuildCancle();
            m_BuildPanel.gameObject.SetActive(false);
        }
    }

    public bool IsBuildReady()
    {
        // Ready when there is no build object or the current one is not stopped.
        if (m_BuildObj == null || !m_BuildObj.m_IsBuildStop)
        {
            return true;
        }

        return false;
    }
}
