/*
 * Holds respawn values in public fields with no logic of its own.
 */
using UnityEngine;

public class RespawnInfo {
	public float m_RespawnMin;
	public float m_RespawnMax;
	public int m_RespawnPosID;
	public string m_RespawnObj;
	public float m_RespawnTime;
}
