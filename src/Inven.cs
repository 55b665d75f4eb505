/*
 * Keeps static counts of held and consumed items by name. Values are nullable, so a null entry or
 * null count leaves the result null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inven : MonoBehaviour {

	public static Dictionary<string, int?> Items = new Dictionary<string, int?>();

	public static Dictionary<string, int?> ItemsConsumed = new Dictionary<string, int?>();
	
	public static void Item(string str) {
		if(Items.ContainsKey(str)) {
			Items[str] -= 1;
			ItemsConsumed[str] += 1;
		}
	}

	public static void consumeItem(string str, int? count) {
		if(Items.ContainsKey(str)) {
			Items[str] -= count;
		}
		if(ItemsConsumed.ContainsKey(str)) {
			ItemsConsumed[str] += count;
		}
	}

	public static void recordConsumed(string str) {
		if(ItemsConsumed.ContainsKey(str)) {
            ItemsConsumed[str] = 0;
		}
	}
}
