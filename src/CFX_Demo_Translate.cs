/*
 * Gives the object a random local rotation at Start, then moves it along its own axis at speed
 * units per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;
    private Vector3 dir;
    public bool gravity = false;

    void Start()
    {
        dir = new Vector3(Random.Range(0, 360f), Random.Range(0, 360f), Random.Range(0, 360f));
        // Scale multiplies per component, so rotation masks the random angles: the default forward
        // turns (120, 45, 300) into (0, 0, 300), a roll only.
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
    }

    void Update()
    {
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
    }
}
