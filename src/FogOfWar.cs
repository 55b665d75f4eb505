/*
 * Each frame, raycasts from the main camera through this object's screen position and feeds the
 * hit point, within 1000 units, to the fog plane material's PlayerPosition.
 */
using UnityEngine;

public class FogOfWar : MonoBehaviour {

    public Transform m_FogOfWarPlane;
    // Use this for initialization
    void Start()
    {
        m_FogOfWarPlane = GameObject.Find("FogOfWarPlane").transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 ppos = Camera.main.WorldToScreenPoint(this.transform.position);
        Ray ray = Camera.main.ScreenPointToRay(ppos);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000.0f))
        {
            Renderer myRenderer = m_FogOfWarPlane.GetComponent<Renderer>();
            // Reading material gives this renderer its own material instance.
            Material material = myRenderer.material;
            material.SetVector("PlayerPosition", hit.point);
        }
    }
}
