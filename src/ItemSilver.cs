/*
 * Inherits GameItem unchanged, keeping its pickup handling as it is.
 */
using UnityEngine;

public class ItemSilver : GameItem {

}
