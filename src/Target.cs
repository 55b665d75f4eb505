/*
 * Marks contact between a trigger and a player, hidden zombie or person collider. On entry it sets
 * that collider's PlayerController survival-kit flag, plays the attached sound and sets m_Contact.
 * On exit it clears m_Contact.
 */
using UnityEngine;

public class Target : MonoBehaviour {
    private AudioSource m_Audio = null;
    public bool m_Contact { get; set; }

	// Use this for initialization
	void Start () {
        m_Audio = GetComponent<AudioSource>();
	}

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("TAG_PLAYER") || 
            coll.CompareTag("TAG_HIDEZOMBIE") ||
            coll.CompareTag("TAG_PEOPLE"))
        {
            // All three tags must carry a PlayerController, or this line throws.
            PlayerController pl = coll.GetComponent<PlayerController>();
            pl.m_bSurvivalKit = true;

            if (m_Audio)
            {
                m_Audio.Play();
            }
            
            m_Contact = true;
           
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.CompareTag("TAG_PLAYER") ||
            coll.CompareTag("TAG_HIDEZOMBIE") ||
            coll.CompareTag("TAG_PEOPLE"))
        {
            // Leaving clears only the contact flag; the survival-kit flag stays set.
            m_Contact = false;
        }
    }
}
