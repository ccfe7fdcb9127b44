/*
 * A topping ingredient with its topping type. The constructor tags it with
 * CakeIngredientTypes.Topping.
 */
using System;
using UnityEngine;

namespace Minigame {
	[Serializable]
	public class CakeTopping : CakeBaseIngredient {
		
		#region Fields
		public CakeToppingTypes Type;
		#endregion
        
		#region Constructor
		public CakeTopping(CakeToppingTypes type) {
			this.BaseType = CakeIngredientTypes.Topping;
			this.Type = type;
		}
		#endregion
	}
}
