/*
 * Records which shortcake objects, topping pairs and decor pairs make up one cake on screen, so
 * other components such as CakeRandomizer can walk them. Decor pairs can also be grouped by their
 * parent or filtered by it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CakeInfo : MonoBehaviour {
	
	#region Fields
	public List<GameObject> Shortcakes = new List<GameObject>();
	public List<ToppingInfo> Toppings = new List<ToppingInfo>();
	public List<DecorInfo> Decors = new List<DecorInfo>();
	#endregion

	#region Properties
	/// <summary>
	/// Builds a new dictionary on every read. For example, decors (A,d1), (A,d2) and (B,d3) give
	/// {A:[d1,d2], B:[d3]}.
	/// </summary>
	public Dictionary<GameObject, List<GameObject>> DictionaryDecors {
		get {
			var result = new Dictionary<GameObject, List<GameObject>>();
			foreach (var info in Decors) {
				if (result.ContainsKey(info.Parent)) {
					result[info.Parent].Add(info.Decor);
				} else {
					result.Add(info.Parent, new List<GameObject> {info.Decor});
				}
			}
			return result;
		}
	}
	#endregion

	#region Methods
	public void Init(List<GameObject> shortcakes, List<ToppingInfo> toppings, List<DecorInfo> decors) {
		Shortcakes = shortcakes;
		Toppings = toppings;
		Decors = decors;
	}
	#endregion

	public List<GameObject> GetDecorsWithParentSprite(Sprite sprite) {
		var result = new List<GameObject>();
		foreach (var info in Decors) {
			if (info.Parent.GetComponent<Image>().sprite.Equals(sprite)) {
				result.Add(info.Decor);	
			}
		}
		return result;
	}
}
