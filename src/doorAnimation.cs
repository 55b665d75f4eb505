/*
 * Sets IsOpen when a player enters the trigger, enabling the Animator first, and clears it on
 * exit, leaving the Animator enabled.
 */
using UnityEngine;

public class DoorAnimation : MonoBehaviour {
	Animator m_Ani;

	void Awake()
	{
		m_Ani = GetComponent<Animator>();
	}
	void OnTriggerEnter(Collider other) 
	{		
		if(other.tag == "TAG_PLAYER")
		{
			m_Ani.enabled = true;
			m_Ani.SetBool("IsOpen", true);
		}
	}
	
   
	void OnTriggerExit(Collider other) 
	{		
		if(other.tag == "TAG_PLAYER")
		{
			m_Ani.SetBool("IsOpen", false);
		}
	}
}
