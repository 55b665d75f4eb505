/*
 * Keeps four material counts and copies them into a name-keyed dictionary on request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMaterial : MonoBehaviour
{
	public int m_WoodMat { get; set; }
	public int m_StonMat { get; set; }
	public int m_Silver { get; set; }
	public int m_Iron { get; set; }
	public Dictionary<string, int> m_DicMat = new Dictionary<string, int>();

	public void Clear()
	{
		m_WoodMat = 0;
		m_StonMat = 0;
		m_Silver = 0;
		m_Iron = 0;
		m_DicMat.Clear ();
	}

	/// <summary>
	/// Add throws on an existing key, so Clear must run between calls; later count changes don't
	/// reach the dictionary.
	/// </summary>
	public void AddMaterial()
	{
		m_DicMat.Add ("Wood",m_WoodMat);
		m_DicMat.Add ("Stone", m_StonMat);
		m_DicMat.Add ("Silver", m_Silver);
		m_DicMat.Add ("Iron", m_Iron);
	}
}
