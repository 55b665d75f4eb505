/*
 * Base type whose fields AreaTheater fills with its camera and animator.
 */
using UnityEngine;

public class Theater : MonoBehaviour 
{
	protected Transform m_Root;
	protected Camera m_TheaterCamera;
	protected Animator m_Animator;
}
