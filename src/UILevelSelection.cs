/*
 * Marks the chosen level by moving a particle burst onto its button. It keeps that button in Level
 * for MapManager.Play.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelSelection : MonoBehaviour {

	#region Fields
	[HideInInspector]
	public UILevel Level;
	[SerializeField]
	private ParticleSystem burstParticles;
	#endregion

	#region Methods
	/// <summary>
	/// Reparenting the burst and zeroing its local position centres it on the button; null hides it
	/// instead.
	/// </summary>
	public void SelectLevel(UILevel level) {
		Level = level;
		if (level == null) {
			burstParticles.gameObject.SetActive(false);
		} else {
			burstParticles.gameObject.SetActive(true);
			burstParticles.transform.SetParent(level.transform);
			burstParticles.transform.localPosition = Vector3.zero;
		}
	}
	#endregion
}
