using UnityEngine;

/// <summary>
/// Drags a wall between two marker objects by touch. Touching down places the start marker and
/// spawns a wall, moving stretches the wall, a finger held still keeps the drag, and lifting it
/// (or a cancelled touch) fixes the end.
/// </summary>
public class CreateWalls : MonoBehaviour
{
    public bool m_IsBuildWin { get; set; }

    private bool m_IsCreateing;

    public GameObject m_StartObj;
    public GameObject m_EndObj;

    private GameObject m_Wall;

    void Update()
    {
        getInput();
    }

    void getInput()
    {
        if (Input.touchCount == 0)
            return;

        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            SetStart();
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            if (m_IsCreateing)
                Adjust();
        }
        else if (Input.GetTouch(0).phase != TouchPhase.Stationary)
            SetEnd();
    }

    void SetStart()
    {
        m_IsCreateing = true;

        m_StartObj.transform.position = GetWorldPoint();
        // The prefab must be named DynamicWall and sit in a Resources folder; the as-cast gives
        // null if the loaded asset is not a GameObject.
        m_Wall = Instantiate(Resources.Load("DynamicWall"),
                              m_StartObj.transform.position, Quaternion.identity) as GameObject;
    }

    void SetEnd()
    {
        m_IsCreateing = false;

        m_EndObj.transform.position = GetWorldPoint();
    }

    void Cencle()
    {
        m_IsCreateing = false;

        m_StartObj.transform.position = new Vector3(0, 0, -90);
        m_EndObj.transform.position = new Vector3(0, 0, -90);
        Destroy(m_Wall);
    }

    void Adjust()
    {
        m_EndObj.transform.position = GetWorldPoint();
        AdjustWall();
    }

    void AdjustWall()
    {
        // The markers face each other so the start marker's forward points along the wall.
        m_StartObj.transform.LookAt(m_EndObj.transform.position);
        m_EndObj.transform.LookAt(m_StartObj.transform.position);

        float dis = Vector3.Distance(m_StartObj.transform.position, m_EndObj.transform.position);
        // Centre and length come from the two markers: start (0,0,0) and end (0,0,10) give dis 10,
        // centre (0,0,5) and z scale 10.
        m_Wall.transform.position = m_StartObj.transform.position + dis / 2 * m_StartObj.transform.forward;
        m_Wall.transform.rotation = m_StartObj.transform.rotation;

        m_Wall.transform.localScale = new Vector3(m_Wall.transform.localScale.x,
                                                   m_Wall.transform.localScale.y,
                                                   dis);
    }

    Vector3 GetWorldPoint()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); //카메라를 통해 나오는 빛을 모니터 픽셀로부터 뽑아낸다 
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) //Raycast에서 히트가 되면 히트 포지션 값을 받아온다
        {
            Vector3 point = hit.point;
            // Flattened to y = 0 so walls stay level; a missed raycast returns the world origin.
            point.y = 0.0f;
            return point;
        }
        return Vector3.zero;
    }

    public void OnClickBuildWindows()
    {
        this.m_IsBuildWin = true;
    }
}
