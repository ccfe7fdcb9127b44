/*
 * Shows the end-of-game result: a scaled copy of the finished cake and the earned reward. It also
 * has buttons to continue to the target level or replay the current scene.
 */
using TMPro;
using UnityEngine;

namespace Minigame
{
    public class FinishPanel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI rewardText;

        public void Init(GameObject cake, int reward)
        {
            // The cake is cloned under this panel. Instantiate copies the source's active state,
            // so the clone is activated explicitly.
            var realCake = Instantiate(cake, transform);
            realCake.gameObject.SetActive(true);
            realCake.transform.localScale = Vector3.one * 0.7f;

            // A cake with exactly one shortcake sits at y -60, and any other count sits at y -90.
            if (realCake.GetComponent<CakeInfo>().Shortcakes.Count == 1)
            {
                realCake.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60);
            }
            else
            {
                realCake.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
            }

            // The reward is inserted into the localized format string as text.
            rewardText.text = string.Format(LocalizationManager.GetLocalizedString("lable_earned_piasters"), reward.ToString());
        }

        public void OnButtonContinueClick()
        {
            GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame = -1;
            GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel, true, false, false);
        }

        public void OnButtonReplayClick()
        {
            GlobalSingletonBehaviour<TransitionManager>.I.ReloadCurrentScene();
        }
    }
}
