/*
 * Runs one round of the cake minigame, from fade-in to the finish panel. Start loads and
 * randomizes the template cake and opens the ingredient panels. The start button then shows the
 * template for a set time before GameStarted turns true; drag state is held here until the mouse
 * is released, and the done button runs IEDone once. IEDone shrinks the player's cake and moves it
 * left, spawns the template on the right, rebuilds both through UngroupCake, and hands those
 * copies to ComparerCakes and MinigameGUIManager before saving the reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix.Core;
using Cyvatix.Audio;

namespace Minigame {

	public class MinigameManager : LocalSingletonBehaviour<MinigameManager> {

        [SerializeField]
        private GameObject templateCake;

        [SerializeField]
        private float durationShowTemplate;

        [SerializeField]
        private GameObject pointLeftCake;

        [SerializeField]
        private GameObject pointRightCake;

        [SerializeField]
        private GameObject demoPanel;

        [SerializeField]
        private GameObject doneButton;

        /// <summary>
        /// The largest local-position gap at which a decor still counts as matching.
        /// MinigameGUIManager reads it, and it is passed to ComparerCakes.
        /// </summary>
        [SerializeField]
        private float errorDecorDistance = 25;
        public float ErrorDecorDistance {get {return errorDecorDistance;}}

        private bool gameStarted;
        public bool GameStarted {get {return gameStarted;} private set {gameStarted = value;}}

        /// <summary>
        /// Set once the done button is accepted, so a second click cannot start another IEDone.
        /// </summary>
        private bool isDone;

        private CakeBaseIngredient dragIngredient;
        /// <summary>
        /// Every assignment also refreshes the cursor sprite and calls UpdateDecorRaycast with true
        /// only when the drag is cleared.
        /// </summary>
        private CakeBaseIngredient DragIngredient {
            get {return dragIngredient;}
            set {dragIngredient = value;
                 LocalSingletonBehaviour<MinigameGUIManager>.I.SetCursorIngredientSprite(LocalSingletonBehaviour<CakeDrawer>.I.GetIngredientSpriteCursor(value));
                 LocalSingletonBehaviour<CakeDrawer>.I.UpdateDecorRaycast(value == null);
            }
        }

        /// <summary>
        /// The screen is forced faded before DoInit swaps in the template. The 3-second fade-out
        /// then finishes, the three ingredient panels open, and StartPanel follows half a second
        /// later.
        /// </summary>
        IEnumerator Start() {
            LocalSingletonBehaviour<FadeManager>.I.ForceFadeIn();
            DoInit();
            yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3f);
            RENDATIA_WindowManager.I.OpenWindow(null,null,"ShortcakePanel",false,false,true);
            RENDATIA_WindowManager.I.OpenWindow(null,null,"ToppingPanel",false,false,true);
            RENDATIA_WindowManager.I.OpenWindow(null,null,"DecorPanel",false,false,true);
            yield return new WaitForSeconds(0.5f);
            RENDATIA_WindowManager.I.OpenWindow(null,null,"StartPanel",false,false,false);
        }
        
        /// <summary>
        /// The countdown and the 1.5-second fade-in run together, so with a 3-second duration the
        /// template is fully shown for about 1.5 s. The fade-out is only started here, and
        /// ShowDemo's 1.5-second wait covers it. demoPanel needs a CanvasGroup for IEAlpha.
        /// </summary>
        IEnumerator ShowTemple() {
            float time = durationShowTemplate;
            GameObject tc = Instantiate(templateCake, demoPanel.transform);
            tc.transform.localScale = Vector3.one;
            tc.GetComponent<CakeRandomizer>().SetNativeSizeDecors();
            yield return null;
            // Positioning happens one frame after the native-size call. A cake with exactly one
            // shortcake is centred, and any other count is lowered by 50.
            if (tc.GetComponent<CakeInfo>().Shortcakes.Count == 1) {
                tc.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            } else {
                tc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
            }
            Alpha(demoPanel, 1, 1.5f);
            while (time > 0) {
                time -= Time.deltaTime;
                yield return null;
            }
            Alpha(demoPanel, 0, 1.5f);
        }

        private void StartGame() {
            GameStarted = true;
        }

        void DoInit() {
            // Minigame numbers of 0 or below fall back to cake 1. Randomize runs on the object the
            // resources manager returns, before any copy is spawned from it.
            if (GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame > 0) {
                templateCake = GlobalSingletonBehaviour<ResourcesManager>.I.GetMinigameCake(GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame);
            } else {
                templateCake = GlobalSingletonBehaviour<ResourcesManager>.I.GetMinigameCake(1);
            }
            templateCake.GetComponent<CakeRandomizer>().Randomize();
            // Numbers outside 1 to 5, including the fallback case, show the template for 3
            // seconds.
            switch (GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame)
            {
                case 1:
                    durationShowTemplate = 3;
                    break;
                case 2:
                    durationShowTemplate = 4;
                    break;
                case 3:
                    durationShowTemplate = 4;
                    break;
                case 4:
                    durationShowTemplate = 5;
                    break;
                case 5:
                    durationShowTemplate = 5;
                    break;
                default:
                    durationShowTemplate = 3;
                    break;

            }
                
        }

        void Update() {
            // GetMouseButtonUp is true only on the release frame, so each drag drops once.
            if (DragIngredient != null && Input.GetMouseButtonUp(0)) {
                LocalSingletonBehaviour<CakeDrawer>.I.DropIngredient(DragIngredient);
                LocalSingletonBehaviour<MinigameGUIManager>.I.SetCursorIngredientSprite(null);
                DragIngredient = null;
            }
        }

        public void SetDragIngredient(CakeBaseIngredient ing) {
            DragIngredient = ing;
        }

        public void OnButtonStartClick() { 
            StartCoroutine(ShowDemo());
        }

        IEnumerator ShowDemo() {
            yield return ShowTemple();
            yield return new WaitForSeconds(1.5f);
            StartGame();
        }

        public int reward;

        public void OnButtonDoneClick() { 
            // Both guards return before any state changes, so a click with no cake on the drawer
            // leaves the button active for another try.
            if (isDone) return;
            GameObject cake=LocalSingletonBehaviour<CakeDrawer>.I.GetCake();
            if(cake==null) return;
            doneButton.gameObject.SetActive(false);
            isDone = true;
            StartCoroutine(IEDone(cake));
        }

        IEnumerator IEDone(GameObject cake) {
            RENDATIA_WindowManager.I.CloseWindow(null,null,"ShortcakePanel",false,false);
            RENDATIA_WindowManager.I.CloseWindow(null,null,"ToppingPanel",false,false);
            RENDATIA_WindowManager.I.CloseWindow(null,null,"DecorPanel",false,false);
            yield return new WaitForSeconds(0.5f);
            
            // The cake is eased to scale 0.45 over 0.7 s and then moved. The spawned template
            // copies this scale, so both cakes appear at the same size.
            yield return IEScale(cake, 0.45f, 0.7f);
            yield return IEMoveTo(cake, pointLeftCake.transform.position, 0.7f);
            // This local shadows the templateCake field. Its flat copy, not the field, is used for
            // the win check further down.
            GameObject templateCake = SpawnTemplateCake(cake.transform.parent, cake);
            // Comparison and animation run on the flat copies; the grouped cake and template are
            // only hidden. FinishPanel later receives the player's original cake.
            GameObject ungroupedTemplateCake = UngroupCake(templateCake);
            GameObject ungroupedCake = UngroupCake(cake);
            cake.gameObject.SetActive(false);
            templateCake.gameObject.SetActive(false);
            // A new object built by UngroupCake has no CanvasGroup, so one is added at alpha 0 and
            // faded to 1 over one second.
            CanvasGroup canvasGroup = ungroupedTemplateCake.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            yield return IEAlpha(ungroupedTemplateCake, 1, 1f);
            List<ComparerCakes.Compare> comparers = LocalSingletonBehaviour<ComparerCakes>.I.GetComparers(ungroupedCake.GetComponent<CakeInfo>(), ungroupedTemplateCake.GetComponent<CakeInfo>(), errorDecorDistance);
            yield return LocalSingletonBehaviour<MinigameGUIManager>.I.DrawComparers(comparers, ungroupedCake);

            bool win = LocalSingletonBehaviour<ComparerCakes>.I.EqualCakes(ungroupedCake.GetComponent<CakeInfo>(), ungroupedTemplateCake.GetComponent<CakeInfo>(), errorDecorDistance);
            int countSuccessComparers = 0;
            foreach (ComparerCakes.Compare c in comparers) {
                if (c.Success) {
                    countSuccessComparers++;
                }
            }
            // The percentage of successful comparisons, e.g. 3 of 4 gives 75; with no comparisons
            // the float division yields NaN. It only reaches the log, and the reward that is saved
            // and shown is the reward field as it stands.
            float precentSuccessComparers = (float)countSuccessComparers / comparers.Count * 100;
            Debug.Log("Precent success comparers: " + precentSuccessComparers + ", reward: " + reward);
            GlobalSingletonBehaviour<UserData>.I.SetMinigameReward(GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame, reward);

            AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_level_finish"),AudioManager.TypesAudioSource.Sfx,false);
           
            yield return new WaitForSeconds(0.5f);
            RENDATIA_UGUIWindow finishPanel = RENDATIA_WindowManager.I.GetWindow("FinishPanel").GetComponent<RENDATIA_UGUIWindow>();
            finishPanel.GetComponent<FinishPanel>().Init(cake, reward);
            finishPanel.Open(false, false, false, null, null);
        }

        /// <summary>
        /// Runs one frame later, then sizes each decor image to its sprite; a null CakeInfo does
        /// nothing.
        /// </summary>
        IEnumerator IESetNativeSizeDecors(CakeInfo cakeInfo) {
            yield return null;
            if (cakeInfo != null) {
                foreach (DecorInfo di in cakeInfo.Decors) {
                    di.Decor.GetComponent<Image>().SetNativeSize();
                }
            }
        }

        /// <summary>
        /// Builds a flat copy of a grouped cake. The copy is a new object with the cake's name,
        /// parent, world position, rotation and scale. It holds clones of every shortcake, each
        /// topping on one, and each decor on either, all as direct children listed in a new
        /// CakeInfo. The DecorInfo and ToppingInfo entries keep the source cake's shortcake or
        /// topping as their parent reference. Sibling order is rebuilt so the second shortcake
        /// layer draws over the first.
        /// </summary>
        GameObject UngroupCake(GameObject cake) {
            GameObject newCake = new GameObject(cake.name);
            newCake.transform.parent = cake.transform.parent;
            newCake.transform.position = cake.transform.position;
            newCake.transform.eulerAngles = cake.transform.eulerAngles;
            newCake.transform.localScale = cake.transform.localScale;
            CakeInfo cakeInfo = newCake.AddComponent<CakeInfo>();

            GameObject shortcake1 = null, shortcake2 = null, topping1 = null, topping2 = null;
            List<GameObject> decors1 = new List<GameObject>();
            List<GameObject> decors2 = new List<GameObject>();

            for (int i = 0; i < cake.GetComponent<CakeInfo>().Shortcakes.Count; i++) {
                // Passing true keeps each clone's world placement when it is reparented. Child
                // objects are stripped so only the piece itself is copied.
                GameObject shortcake = Instantiate(cake.GetComponent<CakeInfo>().Shortcakes[i], newCake.transform, true);
                DestroyAllChilds(shortcake.transform);
                // Index 0 fills the first layer and every later index the second, so a third
                // shortcake would replace shortcake2 in the ordering below.
                if (i == 0) {
                    shortcake1 = shortcake;
                } else {
                    shortcake2 = shortcake;
                }
                // Destroy is deferred to the end of the frame, so these components are still
                // present when the method returns.
                Destroy(shortcake.GetComponent<CakeInfo>());
                Destroy(shortcake.GetComponent<CakeRandomizer>());
                Destroy(shortcake.GetComponent<CanvasGroup>());
                cakeInfo.Shortcakes.Add(shortcake);
                for (int j = 0; j < cake.GetComponent<CakeInfo>().Decors.Count; j++) {
                    if (cake.GetComponent<CakeInfo>().Decors[j].Parent.Equals(cake.GetComponent<CakeInfo>().Shortcakes[i])) {
                        GameObject decor = Instantiate(cake.GetComponent<CakeInfo>().Decors[j].Decor, newCake.transform, true);
                        DestroyAllChilds(decor.transform);
                        cakeInfo.Decors.Add(new DecorInfo(cake.GetComponent<CakeInfo>().Decors[j].Parent, decor));
                        if (i == 0) {
                            decors1.Add(decor);
                        } else {
                            decors2.Add(decor);
                        }
                    }
                }

                for (int j = 0; j < cake.GetComponent<CakeInfo>().Toppings.Count; j++) {
                    if (cake.GetComponent<CakeInfo>().Toppings[j].Shortcake.Equals(cake.GetComponent<CakeInfo>().Shortcakes[i])) {
                        GameObject topping = Instantiate(cake.GetComponent<CakeInfo>().Toppings[j].Topping, newCake.transform, true);
                        DestroyAllChilds(topping.transform);
                        cakeInfo.Toppings.Add(new ToppingInfo(cake.GetComponent<CakeInfo>().Toppings[j].Shortcake, topping));
                        if (i == 0) {
                            // With several toppings on one shortcake, only the last one found is
                            // kept for the sibling ordering.
                            topping1 = topping;
                        } else {
                            topping2 = topping;
                        }
                        // Decors placed on this topping are cloned here and join the same layer as
                        // the topping.
                        for (int k = 0; k < cake.GetComponent<CakeInfo>().Decors.Count; k++) {
                            if (cake.GetComponent<CakeInfo>().Decors[k].Parent.Equals(cake.GetComponent<CakeInfo>().Toppings[j].Topping)) {
                                GameObject decor = Instantiate(cake.GetComponent<CakeInfo>().Decors[k].Decor, newCake.transform, true);
                                DestroyAllChilds(decor.transform);
                                cakeInfo.Decors.Add(new DecorInfo(cake.GetComponent<CakeInfo>().Decors[k].Parent, decor));
                                if (i == 0) {
                                    decors1.Add(decor);
                                } else {
                                    decors2.Add(decor);
                                }
                            }                            
                        }
                    }
                }
            }

            // FOR SHORTCAKE 1
            if (shortcake1) shortcake1.transform.SetAsLastSibling();
            // Later siblings draw on top, so within a layer the topping goes after its shortcake
            // and the decors after both.
            if (topping1) topping1.transform.SetAsLastSibling();

            // SORT
            GameObject god1 = null;
            // Bubble sort into descending local y: ys of 10, 30 and 20 become 30, 20, 10. After
            // the SetAsLastSibling pass, the lowest decor therefore draws on top.
            for (int i = 0; i < decors1.Count; i++) {
                for (int j = 0; j < decors1.Count - 1; j++) {
                    if (decors1[j].GetComponent<RectTransform>().localPosition.y < decors1[j + 1].GetComponent<RectTransform>().localPosition.y) {
                        god1 = decors1[j + 1];
                        decors1[j + 1] = decors1[j];
                        decors1[j] = god1;
                    }
                }
            }
            foreach (GameObject go in decors1) {
                go.transform.SetAsLastSibling();
            }

            // FOR SHORTCAKE 2
            if (shortcake2) shortcake2.transform.SetAsLastSibling();
            // The second layer is appended after all of the first, so it draws over it.
            if (topping2) topping2.transform.SetAsLastSibling();

            // SORT
            GameObject god2 = null;
            for (int i = 0; i < decors2.Count; i++) {
                for (int j = 0; j < decors2.Count - 1; j++) {
                    if (decors2[j].GetComponent<RectTransform>().localPosition.y < decors2[j + 1].GetComponent<RectTransform>().localPosition.y) {
                        god2 = decors2[j + 1];
                        decors2[j + 1] = decors2[j];
                        decors2[j] = god2;
                    }
                }
            }
            foreach (GameObject go in decors2) {
                go.transform.SetAsLastSibling();
            }

            StartCoroutine(IESetNativeSizeDecors(cakeInfo));
            return newCake;
        }

        void DestroyAllChilds(Transform t) {
            // Children are collected first because DestroyImmediate removes each one at once,
            // which would shift the indices of a loop over GetChild.
            GameObject[] childs = new GameObject[t.childCount];
            for (int i = 0; i < childs.Length; i++) {
                childs[i] = t.GetChild(i).gameObject;
            }
            foreach (GameObject go in childs) {
                DestroyImmediate(go);
            }
        }

        /// <summary>
        /// The spawned template takes the player's cake's current local scale and sits at the
        /// right-hand point, hidden at alpha 0 through an added CanvasGroup.
        /// </summary>
        GameObject SpawnTemplateCake(Transform parent, GameObject cake) {
            GameObject go = Instantiate(templateCake, parent);
            go.transform.localScale = cake.transform.localScale;
            go.transform.position = pointRightCake.transform.position;
            go.GetComponent<CakeRandomizer>().SetNativeSizeDecors();
            CanvasGroup canvasGroup = go.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            return go;
        }

        /// <summary>
        /// These wrappers start the tween without waiting for it; IEDone yields the IE versions
        /// directly when it must wait.
        /// </summary>
        void Scale(GameObject obj, float value, float time) {
            StartCoroutine(IEScale(obj, value, time));
        }

        void MoveTo(GameObject obj, Vector3 to, float time) {
            StartCoroutine(IEMoveTo(obj, to, time));
        }

        void Alpha(GameObject obj, float value, float time) {
            StartCoroutine(IEAlpha(obj, value, time));
        }

        /// <summary>
        /// Lerps from end to start by Sample of the remaining-time fraction, which falls from 1 to
        /// 0. The first frame is therefore near the start value, and the last, with time at or
        /// below 0, lands exactly on the target. A time of 0 or less changes nothing.
        /// </summary>
        IEnumerator IEScale(GameObject obj, float value, float time) {
            float maxtime = time;
            Vector3 startScale = obj.transform.localScale;
            Vector3 endScale = Vector3.one * value;
            while (time > 0) {
                time -= Time.deltaTime;
                obj.transform.localScale = Vector3.Lerp(endScale, startScale, Sample(time/maxtime));
                yield return null;
            }
        }

        IEnumerator IEMoveTo(GameObject obj, Vector3 to, float time) {
            float maxtime = time;
            Vector3 startPos = obj.transform.position;
            Vector3 endPos = to;
            while (time > 0) {
                time -= Time.deltaTime;
                obj.transform.position = Vector3.Lerp(endPos, startPos, Sample(time/maxtime));
                yield return null;
            }
        }

        IEnumerator IEAlpha(GameObject obj, float value, float time) {
            float maxtime = time;
            float startAlpha = obj.GetComponent<CanvasGroup>().alpha;
            while (time > 0) {
                time -= Time.deltaTime;
                obj.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(value, startAlpha, Sample(time/maxtime));
                yield return null;
            }
        }

        /// <summary>
        /// Maps 1 to 1 and 0 to 0. An input of 0.5 gives (1 - sin 45°)² ≈ 0.086, so halfway through
        /// an IE* tween the value is already about 91% of the way to its target.
        /// </summary>
        float Sample (float factor) {
            float fReturn = Mathf.Clamp01(factor);
            fReturn = 1 - Mathf.Sin (Mathf.PI * 0.5f * (1 - fReturn));
            fReturn *= fReturn;
            return fReturn;
        }

    }
}
