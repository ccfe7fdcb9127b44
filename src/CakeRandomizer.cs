/*
 * Gives each shortcake, topping and decor image listed in the sibling CakeInfo a sprite picked at
 * random from serialized arrays. It can later resize the decor images to the native size of their
 * sprites. Both entry points do nothing when no CakeInfo is attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CakeRandomizer : MonoBehaviour {
	
	#region Fields
	[SerializeField]
	private Sprite[] shortcakeSprites;
	[SerializeField]
	private Sprite[] toppingSprites;
	[SerializeField]
	private Sprite[] decorSprites;
	#endregion

	#region Methods
	public void Randomize() {
		var info = GetComponent<CakeInfo>();
		if (info != null) {
			foreach (var item in info.Shortcakes) {
				item.GetComponent<Image>().sprite = GetRandomShortcake();
			}
			foreach (var item in info.Toppings) {
				item.Topping.GetComponent<Image>().sprite = GetRandomTopping();
			}
			foreach (var item in info.Decors) {
				item.Decor.GetComponent<Image>().sprite = GetRandomDecor();
			}
		}
	}

	public void SetNativeSizeDecors() {
		StartCoroutine(IESetNativeSizeDecors());
	}

	/// <summary>
	/// Sizing happens one frame after the call. Decor sprites assigned by a Randomize in the same
	/// frame are then already in place when SetNativeSize reads them.
	/// </summary>
	private IEnumerator IESetNativeSizeDecors() {
		yield return null; //хз почему, но каждый кадр работает ровно наоборот, чтоб все сделать правильно - пропускаю кадр
		CakeInfo info = GetComponent<CakeInfo>();
		if (info != null) {
			foreach (var decorInfo in info.Decors) {
				decorInfo.Decor.GetComponent<Image>().SetNativeSize();
			}
		}
	}

	private Sprite GetRandomShortcake() {
		// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1.
		// Each sprite array must be non-empty.
		return shortcakeSprites[UnityEngine.Random.Range(0, shortcakeSprites.Length)];
	}

	private Sprite GetRandomTopping() {
		return toppingSprites[UnityEngine.Random.Range(0, toppingSprites.Length)];
	}

	private Sprite GetRandomDecor() {
		return decorSprites[UnityEngine.Random.Range(0, decorSprites.Length)];
	}
	#endregion
}
