/*
 * Destroys its GameObject once delay, reduced by frame time, drops below zero.
 */
using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour
{
    public float delay = 1f;

    void Update()
    {
        delay -= Time.deltaTime;
        if (delay < 0) Destroy(gameObject);
    }
}
