/*
 * Unity component that attaches an integer item identifier to a GameObject.
 */
using UnityEngine;

public class ItemID : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it; zero unless assigned.
    /// </summary>
    public int m_ItemID = 0;
}
