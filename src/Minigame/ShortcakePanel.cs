/*
 * Subscribes to each shortcake ingredient item. When one starts being dragged, it gives the
 * manager a new CakeShortcake whose type is the item's ID.
 */
using UnityEngine;

namespace Minigame
{
    public class ShortcakePanel : MonoBehaviour
    {
        [SerializeField]
        private IngredientItem[] items;

        private void Start()
        {
            foreach (var item in items)
            {
                item.OnDragEvent += OnIngredientDrag;
            }
        }

        private void OnIngredientDrag(int id)
        {
            Debug.Log("OnIngredientDrag " + id);
            // The ID is cast straight to the enum, so item IDs must match CakeShortcakeTypes
            // values.
            LocalSingletonBehaviour<MinigameManager>.I.SetDragIngredient(new CakeShortcake((CakeShortcakeTypes)id));
        }
    }
}
