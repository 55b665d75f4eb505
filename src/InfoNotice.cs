using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds no members; it behaves exactly as its Notice base.
/// </summary>
public class InfoNotice : Notice {

}
