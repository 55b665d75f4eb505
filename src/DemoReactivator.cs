/*
 * Restarts a demo by switching every Transform below this object, itself included, off and back on
 * so each OnEnable runs again.
 */
using UnityEngine;

public class DemoReactivator : MonoBehaviour
{
    public float TimeDelayToReactivate = 3f;

    void Start()
    {

    }

    public void Reactivate()
    {
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            child.gameObject.SetActive(false);
            child.gameObject.SetActive(true);
        }
    }
}
