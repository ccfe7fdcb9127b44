/*
 * Plays the buttonclick effect once on the Sfx source, unlooped, whenever this object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvatix.Audio;

public class ButtonClickSfx : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
    }
}
