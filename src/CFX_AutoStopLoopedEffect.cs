/*
 * Counts down effectDuration from each enable, then stops the particle system with its children
 * and disables any CFX_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    private float d;

    void OnEnable()
    {
        d = effectDuration;
    }

    void Update()
    {
        // The positive check makes the stop run once per enable instead of every frame after d
        // reaches zero.
        if (d > 0)
        {
            d -= Time.deltaTime;
            if (d <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);

                //Stop trail movement:
                CFX_Demo_Translate trScript = gameObject.GetComponent<CFX_Demo_Translate>();
                if (trScript != null)
                {
                    trScript.enabled = false;
                }
            }
        }
    }
}
