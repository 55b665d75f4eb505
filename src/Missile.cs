/*
 * Fires an instant laser shot and shows it as a line. Start caches the transform and LineRenderer
 * and hides the line. FireMissile casts a ray over m_Range against four layers and stretches the
 * line to the hit point or the maximum range. On a hit it sends an OnDamage message with damage
 * and hit details, then shows the line for a random time. Weapon fills its damage fields from item
 * attributes.
 */
using UnityEngine;
using System.Collections;
public class Missile : MonoBehaviour {
   
    public Vector2 m_Width;
    public Vector2 m_EffectDelay;
    public float m_Range = 0;
    
    public int m_MissileType    { get; set; }
    public Transform m_Shooter  { get; set; }
    public int m_Stune          { get; set; }
    public float m_Critical     { get; set; }
    public float m_Power        { get; set; }
    public float m_MinPower     { get; set; }
    public LineRenderer m_Line  { get; set; }

    private Transform m_Tr = null;
    private RaycastHit m_Hit;    

    // Use this for initialization
	void Start () {

        m_Tr   = GetComponent<Transform>();
        m_Line = GetComponent<LineRenderer>();
        // Local-space points keep the beam attached to the gun if it moves while the beam is
        // showing, so both ends are converted with InverseTransformPoint.
        m_Line.useWorldSpace = false;
        m_Line.SetWidth(m_Width.x, m_Width.y);
        m_Line.enabled = false;
	}

    public void FireMissile()
    {
        // The ray starts 0.02 units above the missile's position.
        Vector3 up = Vector3.up * 0.02f;
        Ray ray = new Ray(transform.position + up, transform.forward);    
        
        m_Line.SetPosition(0, transform.InverseTransformPoint(ray.origin));
               
        // ORs the bits of four layers into one mask, so the ray ignores all other layers.
        int layer = 1 << LayerMask.NameToLayer("Zombie") |
                    1 << LayerMask.NameToLayer("Hand") |
                    1 << LayerMask.NameToLayer("Objects") |
                    1 << LayerMask.NameToLayer("Fence");
        if (Physics.Raycast(ray, out m_Hit, m_Range, layer))
        {
            m_Line.SetPosition(1, m_Tr.InverseTransformPoint(m_Hit.point));
            SendMessage();
        }
        else
        {
            // On a miss the beam runs the full m_Range along the forward direction.
            m_Line.SetPosition(1, m_Tr.InverseTransformPoint(ray.GetPoint(m_Range)));
        }                       

        StartCoroutine(ShowLaserBeamEffect());
    }


    //------------------------------------------------------
    private void SendMessage()
    {
        // Damage is a random float between the two limits: min 10 and max 20 gives anything from
        // 10 to 20.
        float damage = Random.Range(m_MinPower, m_Power);
        // The receiver's OnDamage must unpack this array in the same order: damage, hit point,
        // shooter, missile type, stun and critical.
        object[] param = new object[6];
        param[0] = damage;
        param[1] = m_Hit.point;
        param[2] = m_Shooter;
        param[3] = m_MissileType;
        param[4] = m_Stune;
        param[5] = m_Critical;

        GameObject receiver = null;
        // A hit on a hand collider is sent to the root if the root is tagged as a zombie,
        // otherwise to the nearest Enemy among its parents.
        if (m_Hit.collider.CompareTag("TAG_HAND"))
        {
            Transform root = m_Hit.transform.root;
            if (root.CompareTag("TAG_ZOMBIE"))
            {
                receiver = m_Hit.transform.root.GetComponent<Collider>().gameObject;
            }
            else
            {
                receiver = m_Hit.transform.GetComponentInParent<Enemy>().gameObject;
            }           
        }
        else
        {
            receiver = m_Hit.collider.gameObject;
        }

        // Only hand or zombie tags take damage; hits on objects and fences just end the beam.
        // RequireReceiver logs an error if no OnDamage method exists.
        if (m_Hit.collider.CompareTag("TAG_HAND") ||
            m_Hit.collider.CompareTag("TAG_ZOMBIE"))
        {
            receiver.SendMessage("OnDamage", param, SendMessageOptions.RequireReceiver);
        }        
    }

    IEnumerator ShowLaserBeamEffect()
    {
        m_Line.enabled = true;
        yield return new WaitForSeconds(Random.Range(m_EffectDelay.x, m_EffectDelay.y));
        m_Line.enabled = false;
    }
}
