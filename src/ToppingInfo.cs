/*
 * Pairs a topping object with the shortcake it lies on. CakeRandomizer reads only the Topping
 * side.
 */
using System;
using UnityEngine;

[Serializable]
public class ToppingInfo {
	
	#region Fields
	public GameObject Shortcake;
	public GameObject Topping;
	#endregion
	
	#region Constructor
	public ToppingInfo(GameObject shortcake, GameObject topping) {
		Shortcake = shortcake;
		Topping = topping;
	}
	#endregion	
}
