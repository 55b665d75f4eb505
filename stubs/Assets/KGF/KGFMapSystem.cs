// Stand-in for the KGF minimap package: the map follows its target, icons keep their settings.
using UnityEngine;

namespace KGFUtils { }
namespace KGFUtils.Settings { }

public class KGFMapSystem : MonoBehaviour
{
    GameObject m_Target;
    public GameObject Target => m_Target;
    public void SetTarget(GameObject target) => m_Target = target;
}

public class KGFMapIcon : MonoBehaviour
{
    [System.Serializable]
    public class KGFDataMapIcon
    {
        public float itsIconScale = 1;
    }
    public KGFDataMapIcon itsDataMapIcon = new KGFDataMapIcon();
    public void SetIsBlinking(bool blinking) { }
}
