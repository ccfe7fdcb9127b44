/*
 * Tracks progress as a row of slots that fill in order. Each OpenOneSlot call turns the first
 * non-green slot green. If that slot was a coin slot, it also spawns a coin effect and adds one to
 * the manager's reward.
 */
using UnityEngine;

namespace Minigame
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] slots;
        [SerializeField]
        private GameObject effectCoinSlot;

        /// <summary>
        /// Returns the first slot that is not yet green, or null when every slot is green.
        /// </summary>
        public GameObject GetFirstGreySlot()
        {
            foreach (var slot in slots)
            {
                if (slot.GetComponent<ProgressBarSlot>().Type != ProgressBarSlot.Types.Green)
                {
                    return slot;
                }
            }
            return null;
        }

        public void OpenOneSlot()
        {
            foreach (var slot in slots)
            {
                if (slot.GetComponent<ProgressBarSlot>().Type == ProgressBarSlot.Types.Green)
                {
                    continue;
                }
                if (slot.GetComponent<ProgressBarSlot>().Type == ProgressBarSlot.Types.Coin)
                {
                    // The effect is parented to the slot's parent and placed at the slot's world
                    // position.
                    var coin = Instantiate(effectCoinSlot, slot.transform.parent);
                    coin.transform.position = slot.transform.position;

                    LocalSingletonBehaviour<MinigameManager>.I.reward++;
                }

                slot.GetComponent<ProgressBarSlot>().Type = ProgressBarSlot.Types.Green;
                // Only one slot changes per call, and when all slots are green nothing happens.
                break;
            }
        }
    }
}
