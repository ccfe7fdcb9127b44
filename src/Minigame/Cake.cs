/*
 * Serializable description of a cake: a shortcake type, a topping type and a decor list. The
 * parameterless constructor starts with an empty list, while the other stores the passed list as
 * is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Minigame {
	[Serializable]
	public class Cake {
		
		#region Fields
		public CakeShortcakeTypes ShortcakeType;
		public CakeToppingTypes ToppingType;
		public List<CakeDecor> Decors;
		#endregion

		#region Constructor
		public Cake() {
			this.Decors = new List<CakeDecor>();
		}

		public Cake(CakeShortcakeTypes shortcakeType, CakeToppingTypes toppingType, List<CakeDecor> decors) {
			this.ShortcakeType = shortcakeType;
			this.ToppingType = toppingType;
			this.Decors = decors;
		}
		#endregion
	}
}
