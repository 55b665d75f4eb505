/*
 * Shows or hides one assigned fire effect object, which starts hidden.
 */
using UnityEngine;

public class PlayerEffect : MonoBehaviour {

    public GameObject fireEffect;

    void Start()
    {
        SetEffect(false);
    }

    public void SetEffect(bool check)
    {
        fireEffect.gameObject.SetActive(check);
    }
}
