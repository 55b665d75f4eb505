using UnityEngine;

/// <summary>
/// Only holds a serialized m_Sensor reference. Start and Update are empty.
/// </summary>
public class SensorAttack : MonoBehaviour 
{
	public GameObject m_Sensor;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
