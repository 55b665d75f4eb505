/*
 * Checks entering colliders for TAG_PLAYER; the matching branch does nothing.
 */
using UnityEngine;

public class ItemCoin : MonoBehaviour {

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.GetComponent<Collider>().tag == "TAG_PLAYER")
        {
        }
    }
}
