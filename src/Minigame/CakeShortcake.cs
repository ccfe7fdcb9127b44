/*
 * A shortcake ingredient with its shortcake type. The constructor tags it with
 * CakeIngredientTypes.Shortcake.
 */
using System;
using UnityEngine;

namespace Minigame {
	[Serializable]
	public class CakeShortcake : CakeBaseIngredient {
		
		#region Fields
		public CakeShortcakeTypes Type;
		#endregion
        
		#region Constructor
		public CakeShortcake(CakeShortcakeTypes type) {
			this.BaseType = CakeIngredientTypes.Shortcake;	
			this.Type = type;
		}
		#endregion
	}
}
