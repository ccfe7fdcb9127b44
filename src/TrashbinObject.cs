/*
 * Empties the whole inventory and plays the trashbin sound on each use.
 */
using System.Collections;
using UnityEngine;

public class TrashbinObject : BaseObject
{
	#region PublicMethods

	public override IEnumerator Process()
	{
		LocalSingletonBehaviour<InventoryManager>.I.CleanInventory();
		Cyvatix.Audio.AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("trashbin"),
			Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

		yield return null;
	}

	#endregion
}
