/*
 * On contact with a TAG_PLAYER collider, spawns the loaded Holy Blast effect, removes it after
 * three seconds and destroys this item at once.
 */
using UnityEngine;

public class ItemHealth : MonoBehaviour {

	private GameObject effect;



	// Use this for initialization
	void Start () 
	{
		effect = Resources.Load<GameObject>("Holy Blast");

	}

	void OnDestroy()
	{
	}
	
	private void OnTriggerEnter(Collider coll)
	{
		if (coll.GetComponent<Collider>().tag == "TAG_PLAYER")
		{
            GameObject PlayerHealth = Instantiate(effect, transform.position, Quaternion.identity) as GameObject;
			Destroy(PlayerHealth, 3.0f);
				
			Destroy(gameObject);
		}
	}
}
