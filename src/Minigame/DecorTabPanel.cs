/*
 * Passes drag starts from a tab's decoration items to the parent DecorPanel, which closes this
 * tab. It also registers the dragged decoration with the minigame manager.
 */
using UnityEngine;

namespace Minigame
{
    public class DecorTabPanel : MonoBehaviour
    {
        [SerializeField]
        private CakeDecorTypes decorType;
        [SerializeField]
        private IngredientDecorItem[] items;

        /// <summary>
        /// Called from DecorPanel.Start, and each call adds another subscription.
        /// </summary>
        public void Init()
        {
            foreach (var item in items)
            {
                item.OnDragEvent += OnIngredientDrag;
            }
        }

        private void OnIngredientDrag(CakeDecorTypes decorType, int id)
        {
            transform.parent.GetComponent<DecorPanel>().OnIngredientDrag(decorType, id);
            LocalSingletonBehaviour<MinigameManager>.I.SetDragIngredient(new CakeDecor(decorType, id));

            Debug.Log("OnIngredientDrag " + id);
        }
    }
}
