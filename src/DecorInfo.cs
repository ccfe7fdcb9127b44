/*
 * Pairs a decor object with the parent object it sits on. CakeInfo groups and filters decors by
 * this parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DecorInfo {
	
	#region Fields
	public GameObject Parent;
	public GameObject Decor;
	#endregion

	#region Constructor
	public DecorInfo(GameObject parent, GameObject decor) {
		Parent = parent;
		Decor = decor;
	}
	#endregion
}
