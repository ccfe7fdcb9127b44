/*
 * A decor ingredient with its decor type and a level. The constructor tags it with
 * CakeIngredientTypes.Decor.
 */
using System;
using UnityEngine;

namespace Minigame {
	[Serializable]
	public class CakeDecor : CakeBaseIngredient {
		
		#region Fields
		public int Level;
		public CakeDecorTypes Type;
		#endregion
        
		#region Constructor
		public CakeDecor(CakeDecorTypes type, int level) {
			this.BaseType = CakeIngredientTypes.Decor;
			this.Type = type;
			this.Level = level;
		}
		#endregion
	}
}
