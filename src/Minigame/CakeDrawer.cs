/*
 * Turns ingredient drops in the cake minigame into UI objects and records them in a CakeInfo.
 * DropIngredient raycasts just above the cursor and, by ingredient kind, creates or re-skins a
 * shortcake, topping or decor through the Draw methods. Those methods add Image objects, register
 * them in cakeInfo and play the placement sound. The first shortcake dropped on the table becomes
 * the base and carries the CakeInfo component. While cakeInfo is null, toppings and decors are
 * ignored. Each shortcake and topping gets a transparent Mask child for later drops to hit, and
 * UpdateDecors reorders decor siblings by height.
 */
using Cyvatix.Core;
using Cyvatix.Audio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Minigame {
    public class CakeDrawer : LocalSingletonBehaviour<CakeDrawer> {
        #region serialized vars
        //Shortcakes sprites en el resultado
        [SerializeField]
        Sprite[] shortcakeSprites;
        /// <summary>
        /// Cursor versions of the shortcake sprites, read by GetIngredientSpriteCursor with the
        /// same indexing as shortcakeSprites.
        /// </summary>
        [SerializeField]
        Sprite[] shortcakeSpritesUI;
        [SerializeField]
        Sprite[] toppingSprites;
        [SerializeField]
        Sprite[] toppingSpritesUI;

        /// <summary>
        /// One array per decor type, indexed by the decor's Level minus one, so Level 1 reads
        /// element 0. Both sprite lookups share these arrays.
        /// </summary>
        [SerializeField]
        Sprite[] decorFirstSprites;
        [SerializeField]
        Sprite[] decorSecondSprites;
        [SerializeField]
        Sprite[] decorThirdSprites;
        [SerializeField]
        Sprite[] decorFourthSprites;
        [SerializeField]
        Sprite[] decorFifthSprites;

        //Mask
        [SerializeField]
        Sprite maskShortcake;

        //Posicion vacia del shortcake en la torta
        [SerializeField]
        Transform pointShortcake;

        //Cuanta distancia tienen que estar para comenzar a comparar las imagenes
        [SerializeField]
        float errorDistanceShortcake = 150f;

        [SerializeField]
        float errorDistanceTopping = 50f;

        /// <summary>
        /// Local position given to every new topping relative to its shortcake.
        /// </summary>
        [SerializeField]
        Vector3 offsetTopping;

        [SerializeField]
        Canvas canvas2D;

        //Compensar y/o ajustar el canvas de donde se hace el raycast
        [SerializeField]
        float xErrorDistanceDecor;
        [SerializeField]
        float yErrorDistanceDecor;

        //Centro del area donde se pueden poner los decors
        [SerializeField]
        Vector2 offsetCenterTopping;

        [SerializeField]
        Vector2 offsetCenterTable = new Vector2(0, 80);

        /// <summary>
        /// Multiplier used by the error-distance properties below. For example,
        /// errorDistanceShortcake 150 with factorDistance 2 yields 300.
        /// </summary>
        [SerializeField]
        float factorDistance = 1;
        #endregion

        //Parent de donde cuelga el shortcake
        [SerializeField]
        GameObject cakeParent;

        //Mesa donde se puede poner la torta
        [SerializeField]
        GameObject table;

        /// <summary>
        /// The base shortcake, set only when DrawShortcake is given cakeParent as parent. GetCake
        /// returns it.
        /// </summary>
        GameObject shortcake;

        //Track de la informacion de la torta
        [SerializeField]
        CakeInfo cakeInfo;

        /// <summary>
        /// Transparent Mask children of every drawn shortcake. DropIngredient treats a hit on one
        /// as a hit on its shortcake.
        /// </summary>
        List<GameObject> shortcakeMasks = new List<GameObject>();
        /// <summary>
        /// Masks of every drawn topping. A hit on one places a stacked shortcake or a decor on that
        /// topping.
        /// </summary>
        List<GameObject> toppingsMasks = new List<GameObject>();

        float XErrorDistanceDecor { get { return xErrorDistanceDecor * factorDistance; } }
        float YErrorDistanceDecor { get { return yErrorDistanceDecor * factorDistance; } }

        float ErrorDistanceShortcake { get { return errorDistanceShortcake * factorDistance; } }
        float ErrorDistanceTopping { get { return errorDistanceTopping * factorDistance; } }

        /// <summary>
        /// Ratio of screen height to 550, e.g. a height of 1100 gives 2.
        /// </summary>
        float ScreenScale { get { return Screen.height / 550f; } }

        #region public Methods

        /// <summary>
        /// Dropear el ingrediente cogido en el mouse segun el raycast y el tipo de ingrediente
        /// </summary>
        /// <param name="ing">Ingrediente</param>
        public void DropIngredient(CakeBaseIngredient ing) {
            // Both raycasts probe 5 pixels above the cursor. The single hit decides where new
            // pieces go, while the full list lets a drop re-skin a piece lying under others.
            GameObject raycastObject = PointOverUIChecker.I.RaycastIt(Input.mousePosition + new Vector3(0, 5, 0));
            List<GameObject> raycastObjects = PointOverUIChecker.I.RaycastAll(Input.mousePosition + new Vector3(0, 5, 0));
            switch (ing.BaseType) {
                //Si es de tipo shortcake y el raycast se alinea con el parent del shortcake comienza a render el shortcake
                case CakeIngredientTypes.Shortcake:
                    if (cakeInfo == null) {
                        // Without a cake, only a drop on the table counts. It draws the base
                        // shortcake under cakeParent, which also creates cakeInfo.
                        if (raycastObject == table) {
                            DrawShortcake(ing, cakeParent.transform);
                        } else {
                            if (cakeInfo != null && cakeInfo.Shortcakes.Contains(raycastObject)) {
                                raycastObject.GetComponent<Image>().sprite = GetIngredientSprite(ing);
                            }
                        }
                    } else {
                        bool used = false;
                        if (!cakeInfo.Shortcakes.Contains(raycastObject)) {
                            // A second layer is stacked only while the cake has exactly one
                            // shortcake and the drop lands on a shortcake or topping mask. It is
                            // parented to the mask's owner, shrunk to 0.8 and raised 115 units,
                            // overriding the position DrawShortcake gave it.
                            if (cakeInfo.Shortcakes.Count.Equals(1) && shortcakeMasks.Contains(raycastObject)) {
                                GameObject shorcakeNew = DrawShortcake(ing, raycastObject.transform.parent);
                                shorcakeNew.transform.localScale = Vector3.one * 0.8f;
                                shorcakeNew.transform.localPosition = new Vector3(0, 115, 0);
                                used = true;
                            } else if (cakeInfo.Shortcakes.Count.Equals(1) &&
                                    toppingsMasks.Contains(raycastObject)) {
                                GameObject shorcakeNew = DrawShortcake(ing, raycastObject.transform.parent);
                                shorcakeNew.transform.localScale = Vector3.one * 0.8f;
                                shorcakeNew.transform.localPosition = new Vector3(0, 115, 0);
                                used = true;
                            }
                        }
                        // Any other shortcake drop swaps the sprite of the first shortcake under
                        // the cursor without adding a layer.
                        if (!used) {
                            foreach (GameObject obj in raycastObjects) {
                                if (cakeInfo.Shortcakes.Contains(obj)) {
                                    obj.GetComponent<Image>().sprite = GetIngredientSprite(ing);
                                    break;
                                }
                            }
                        }
                    }
                    break;

                //Si es de tipo topping y el raycast se alinea con el shortcake comienza a render el topping
                case CakeIngredientTypes.Topping:
                    if (cakeInfo == null) { return; }
                    bool toppingUsed = false;
                    // A new topping needs the top hit to be a shortcake or its mask, not an
                    // existing topping. A mask resolves to its parent shortcake.
                    if (!ListContainsTopping(raycastObject)) {
                        if (cakeInfo.Shortcakes.Contains(raycastObject) || shortcakeMasks.Contains(raycastObject)) {
                            Transform shortcake = raycastObject.transform;
                            if (shortcakeMasks.Contains(raycastObject)) {
                                shortcake = raycastObject.transform.parent;
                            }
                            // A shortcake that already has a topping as a direct child rejects the
                            // drop, so each shortcake holds at most one.
                            foreach (Transform shorchild in shortcake) {
                                foreach (ToppingInfo tp in cakeInfo.Toppings) {
                                    if (tp.Topping == shorchild.gameObject) {
                                        return;
                                    }
                                }
                            }
                            GameObject newTopping = DrawTopping(ing, shortcake);
                            // Moves every child except the mask and the new topping under the
                            // topping, keeping world positions. For example, [Mask, A, B, Topping]
                            // becomes [Topping, Mask] with A and B under Topping. The next line
                            // then makes it [Mask, Topping].
                            while (shortcake.childCount > 2) {
                                if (shortcake.GetChild(0) == newTopping.transform ||
                                    shortcake.GetChild(0).name.ToLower().Equals("mask")) {
                                    shortcake.GetChild(0).SetAsLastSibling();
                                } else {
                                    shortcake.GetChild(0).parent = newTopping.transform;
                                }
                            }
                            newTopping.transform.SetAsLastSibling();
                            toppingUsed = true;
                        }
                    }
                    // Otherwise the drop re-skins the first recorded topping found among the hits.
                    if (!toppingUsed) {
                        bool used = false;
                        foreach (GameObject gm in raycastObjects) {
                            if (used) { break; }
                            Debug.Log(gm);
                            foreach (ToppingInfo tp in cakeInfo.Toppings) {
                                if (tp.Topping.gameObject.Equals(gm)) {
                                    gm.GetComponent<Image>().sprite = GetIngredientSprite(ing);
                                    used = true;
                                    break;
                                }
                            }
                        }
                    }

                    break;

                //Si es de tipo topping decorator y el raycast se alinea con el shortcake comienza a render el decorator
                case CakeIngredientTypes.Decor:
                    if (cakeInfo == null) { return; }
                    // Decors land only on a shortcake or topping mask and go under that mask's
                    // owner. DrawDecor returns null when the drop is too close to an existing
                    // decor.
                    if (toppingsMasks.Contains(raycastObject) || shortcakeMasks.Contains(raycastObject)) {
                        GameObject decor = DrawDecor(ing, raycastObject.transform.parent);
                        if (decor != null) {
                            decor.transform.localScale = Vector3.one;
                        }
                    }
                    break;
            }
        }

        public bool CanPlaceDecor(GameObject decorParent,  Vector3 pos) {
            // False without a cake; otherwise the answer comes from PointOverUIChecker.RaycastObj
            // at pos against decorParent.
            if (cakeInfo == null) { return false; }
            return PointOverUIChecker.I.RaycastObj(pos, decorParent);
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Revisar si los Ingredients contienen el objeto
        /// </summary>
        /// <param name="ing">Objeto</param>
        /// <returns>Retorna un bool de si contiene el objeto o no</returns>
        bool ListContainsTopping(GameObject ing) {
            // Compares by reference against the recorded toppings. cakeInfo must be non-null,
            // which callers check first.
            foreach (ToppingInfo tp in cakeInfo.Toppings) {
                if (tp.Topping == ing) { return true; }
            }
            return false;
        }

        void PlaySfxItemPlace() {
            // Each Draw method calls this after registering its piece.
            AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_item_place"), AudioManager.TypesAudioSource.Sfx, false);
        }

        /// <summary>
        /// Dibuja el shortcake en la torta
        /// </summary>
        /// <returns>GameObject Shortcake</returns>
        GameObject DrawShortcake(CakeBaseIngredient ing, Transform parent) {
            // The cast requires ing to be a CakeShortcake; the name joins the base type and the
            // shortcake type.
            GameObject objInfo = new GameObject(ing.BaseType.ToString() + "_" + ((CakeShortcake)ing).Type.ToString());
            objInfo.transform.parent = parent;
            objInfo.transform.localPosition = Vector3.zero;
            objInfo.transform.localScale = Vector3.one;

            Image image = objInfo.AddComponent<Image>();
            image.sprite = GetIngredientSprite(ing);
            image.SetNativeSize();
            // Only the base layer, parented to cakeParent, gets the CakeInfo component. Stacked
            // layers are registered in that same CakeInfo below.
            if (parent == cakeParent.transform) {
                cakeInfo = objInfo.AddComponent<CakeInfo>();
                shortcake = objInfo;
            }
            //Posicion del shortcake en la torta
            RectTransform cakeInfoRect = objInfo.GetComponent<RectTransform>();
            // Snaps to pointShortcake in world space. For a stacked layer, DropIngredient
            // overrides this afterwards.
            cakeInfoRect.position = pointShortcake.position;

            GameObject obj = new GameObject("Mask");
            obj.transform.parent = objInfo.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            Image image1 = obj.AddComponent<Image>();
            image1.sprite = maskShortcake;
            // Fully transparent, so the mask is invisible yet remains an Image that raycasts can
            // hit.
            image1.color = Color.clear;
            image1.SetNativeSize();

            //Alineacion del mask por la parte superior de shortmask
            obj.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            obj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            obj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            shortcakeMasks.Add(obj);

            // DropIngredient counts these entries to allow only one stacked layer.
            cakeInfo.Shortcakes.Add(objInfo);

            PlaySfxItemPlace();

            return objInfo;
        }

        /// <summary>
        /// Dibuja el topping en el shortcake
        /// </summary>
        /// <param name="ing">CakeBaseIngredient topping</param>
        /// <param name="parent">Transform shortcake</param>
        /// <returns>GameObject Topping</returns>
        GameObject DrawTopping(CakeBaseIngredient ing, Transform parent) {
            // The cast requires ing to be a CakeTopping.
            GameObject objInfo = new GameObject(ing.BaseType.ToString() + "_" + ((CakeTopping)ing).Type.ToString());
            objInfo.transform.parent = parent;
            objInfo.transform.localPosition = Vector3.zero;
            objInfo.transform.localScale = Vector3.one * 1f;

            Image image = objInfo.AddComponent<Image>();
            image.sprite = GetIngredientSprite(ing);
            image.SetNativeSize();
            RectTransform cakeInfoRect = objInfo.GetComponent<RectTransform>();
            cakeInfoRect.localPosition = offsetTopping;
            // After SetNativeSize, the topping's rect takes its shortcake's size so it covers the
            // layer.
            cakeInfoRect.sizeDelta = parent.GetComponent<RectTransform>().sizeDelta;

            GameObject obj = new GameObject("Mask");
            obj.transform.parent = objInfo.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            Image image1 = obj.AddComponent<Image>();
            image1.sprite = maskShortcake;
            image1.color = Color.clear;
            image1.SetNativeSize();

            //Alineacion del mask por la parte superior de shortmask
            obj.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            obj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            obj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            toppingsMasks.Add(obj);

            // Records the topping with the shortcake it sits on. ComparerCakes matches toppings by
            // that shortcake's scale.
            cakeInfo.Toppings.Add(new ToppingInfo(parent.gameObject, objInfo));

            PlaySfxItemPlace();

            return objInfo;
        }

        /// <summary>
        /// Dibuja el decorator en el shortcake
        /// </summary>
        /// <param name="ing">CakeBaseIngredient decorator</param>
        /// <param name="parent">Transform shortcake</param>
        /// <returns>GameObject Decorator</returns>
        GameObject DrawDecor(CakeBaseIngredient ing, Transform parent) {
            Vector3 mouseWorld = Vector3.zero;
            // Projects the cursor onto the cakeParent rect plane with the main camera, giving the
            // world point where the decor stands.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(cakeParent.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out mouseWorld);
            // Rejects drops within 1.5 times MinigameManager's decor tolerance of any decor, in
            // world space. For example, a tolerance of 20 blocks anything within 30 units.
            if (cakeInfo.Decors.Exists(x => Vector3.Distance(mouseWorld, x.Decor.transform.position) <= MinigameManager.I.ErrorDecorDistance * 1.5f)) { return null; }

            GameObject objInfo = new GameObject(ing.BaseType.ToString() + "_" + ((CakeDecor)ing).Type.ToString());
            objInfo.transform.parent = parent;
            objInfo.transform.localScale = Vector3.one * 1f;
            DecorDrag decorDrag = objInfo.AddComponent<DecorDrag>();
            Image image = objInfo.AddComponent<Image>();
            // The bottom-centre pivot puts the decor's base at the cursor.
            image.rectTransform.pivot = new Vector2(0.5f, 0);
            image.sprite = GetIngredientSprite(ing);
            image.SetNativeSize();
            RectTransform cakeInfoRect = objInfo.GetComponent<RectTransform>();
            cakeInfoRect.transform.position = mouseWorld;
            // Keeps the local x and y from the world placement but sets local z to 0.
            cakeInfoRect.transform.localPosition = new Vector3(cakeInfoRect.transform.localPosition.x, cakeInfoRect.transform.localPosition.y, 0);

            // Registered before sorting so that UpdateDecors includes it.
            cakeInfo.Decors.Add(new DecorInfo(parent.gameObject, objInfo));

            //Ponerlo al final para ordenar la capa de renderizado
            objInfo.transform.SetAsLastSibling();
            UpdateDecors();

            PlaySfxItemPlace();

            return objInfo;
        }

        public void UpdateDecorRaycast(bool isOn) {
            // Does nothing without a cake or decor list.
            if (cakeInfo == null || cakeInfo.Decors == null) { return; }
            foreach (DecorInfo obj in cakeInfo.Decors) {
                obj.Decor.GetComponent<Image>().raycastTarget = isOn;
            }
        }

        /// <summary>
        /// Ordenar por rendering los GameObjects segun su posicion local por Y
        /// </summary>
        public void UpdateDecors() {
            // For each shortcake, bubble-sorts its decors by local y ascending, then calls
            // SetAsFirstSibling in that order. The highest decor ends first, and the lowest ends
            // last and draws on top. For example, y values 10, 40, 25 end as sibling order 40, 25,
            // 10. Non-decor children are then moved to the front so they render behind every
            // decor. Requires cakeInfo.
            GameObject tmp = null;
            Dictionary<GameObject, List<GameObject>> dictionary = cakeInfo.DictionaryDecors;
            foreach (GameObject key in dictionary.Keys) {
                for (int i = 0; i < dictionary[key].Count; i++) {
                    for (int j = 0; j < dictionary[key].Count - 1; j++) {
                        if (dictionary[key][j].GetComponent<RectTransform>().localPosition.y > dictionary[key][j + 1].GetComponent<RectTransform>().localPosition.y) {
                            tmp = dictionary[key][j + 1];
                            dictionary[key][j + 1] = dictionary[key][j];
                            dictionary[key][j] = tmp;
                        }
                    }
                }
            }
            foreach (GameObject key in dictionary.Keys) {
                foreach (GameObject obj in dictionary[key]) {
                    obj.transform.SetAsFirstSibling();
                }

                if (dictionary[key].Count > 0) {
                    // The parent is taken from the first decor, so every decor in a key's list is
                    // expected to share it.
                    foreach (Transform child in dictionary[key][0].transform.parent) {
                        if (!dictionary[key].Contains(child.gameObject)) {
                            child.SetAsFirstSibling();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Obtener el sprite segun el tipo de ingrediente
        /// </summary>
        /// <param name="ing">CakeBaseIngredient ingrediente</param>
        /// <returns>Sprite</returns>
        public Sprite GetIngredientSprite(CakeBaseIngredient ing) {
            // Shortcake and topping sprites are indexed by enum value, decors by Level minus one.
            // Returns null for any kind or decor type not listed.
            switch (ing.BaseType) {
                case CakeIngredientTypes.Shortcake:
                    return shortcakeSprites[(int)((CakeShortcake)ing).Type];
                case CakeIngredientTypes.Topping:
                    return toppingSprites[(int)((CakeTopping)ing).Type];
                case CakeIngredientTypes.Decor:
                    switch (((CakeDecor)ing).Type) {
                        case CakeDecorTypes.First:
                            return decorFirstSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Second:
                            return decorSecondSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Third:
                            return decorThirdSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Fourth:
                            return decorFourthSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Fifth:
                            return decorFifthSprites[((CakeDecor)ing).Level - 1];
                    }
                    break;
            }
            return null;

        }
        /// <summary>
        /// Same lookup, but shortcakes and toppings use the UI arrays. Returns null for a null
        /// ingredient.
        /// </summary>
        public Sprite GetIngredientSpriteCursor(CakeBaseIngredient ing) {
            if (ing == null) { return null; };
            switch (ing.BaseType) {
                case CakeIngredientTypes.Shortcake:
                    return shortcakeSpritesUI[(int)((CakeShortcake)ing).Type];
                case CakeIngredientTypes.Topping:
                    return toppingSpritesUI[(int)((CakeTopping)ing).Type];
                case CakeIngredientTypes.Decor:
                    switch (((CakeDecor)ing).Type) {
                        case CakeDecorTypes.First:
                            return decorFirstSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Second:
                            return decorSecondSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Third:
                            return decorThirdSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Fourth:
                            return decorFourthSprites[((CakeDecor)ing).Level - 1];
                        case CakeDecorTypes.Fifth:
                            return decorFifthSprites[((CakeDecor)ing).Level - 1];
                    }
                    break;
            }
            return null;

        }

        /// <summary>
        /// Null until a base shortcake has been drawn.
        /// </summary>
        public GameObject GetCake() {
            return shortcake;
        }
        #endregion
    }
}
