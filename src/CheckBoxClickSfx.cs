/*
 * Plays the checkbox effect once on the Sfx source, unlooped, whenever this object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvatix.Audio;

public class CheckBoxClickSfx : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("checkbox"), AudioManager.TypesAudioSource.Sfx, false);
    }
}
