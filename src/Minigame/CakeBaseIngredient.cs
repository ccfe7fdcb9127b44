/*
 * Base for cake ingredients. It holds the BaseType tag that the shortcake, topping and decor
 * subclasses set in their constructors.
 */
using System;
using UnityEngine;

namespace Minigame {
	[Serializable]
	public class CakeBaseIngredient  {
		
		#region Fields
		public CakeIngredientTypes BaseType;
		#endregion
		
		#region Methods
		public CakeBaseIngredient() {}
		
		public CakeBaseIngredient(CakeIngredientTypes type) {
			BaseType = type;
		}
		#endregion
	}
}
