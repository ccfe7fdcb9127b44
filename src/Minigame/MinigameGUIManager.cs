/*
 * Drives the minigame's on-screen feedback: a cursor image that follows the mouse, the pause and
 * skip buttons, and the animated comparison of a built cake against the template. DrawComparers is
 * yielded by its caller. For each comparison it finds the matching piece on the given cake and
 * pulses and wobbles both pieces. It then either flies a green slot into the progress bar created
 * in Start or plays a failure sound. Start must have run before any successful comparison is
 * drawn, because that path reads progressBar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix;
using Cyvatix.Core;
using Cyvatix.Audio;

namespace Minigame {

	public class MinigameGUIManager : LocalSingletonBehaviour<MinigameGUIManager> {

        [SerializeField]
        private Image cursorIngredientImage;

        [SerializeField]
        private GameObject textSuccessCompare;

        [SerializeField]
        private GameObject textFailCompare;

        [SerializeField]
        private Transform parentText;

        [SerializeField]
        private Canvas canvas2D;

        private ProgressBar progressBar;

        [SerializeField]
        private GameObject greenSlotPrefab;

		// Use this for initialization
		void Start () {
			// The bar prefab is picked by the current minigame number and parented to the 2D
			// canvas. Its scale, position and size are then reset before the ProgressBar component
			// is cached.
			GameObject bar=Instantiate(GlobalSingletonBehaviour<ResourcesManager>.I.GetMinigameProgressBar(GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame),canvas2D.transform);
			bar.transform.localScale=Vector3.one;
            bar.GetComponent<RectTransform>().position = Vector3.zero;
            bar.GetComponent<RectTransform>().sizeDelta = Vector3.one;
			progressBar=bar.GetComponent<ProgressBar>();
        }

        void Update() {
            // Pinned to the mouse every frame, so a sprite set through SetCursorIngredientSprite
            // follows the pointer.
            cursorIngredientImage.rectTransform.position = Input.mousePosition;
        }

        public void SetCursorIngredientSprite(Sprite sprite = null) {
            cursorIngredientImage.sprite = sprite;
            cursorIngredientImage.SetNativeSize();
            // Calling with no argument or with null hides the cursor by making it fully
            // transparent, while the object stays active.
            cursorIngredientImage.color = (sprite == null ? Color.clear : Color.white);
        }

        public void OnButtonPauseClick() {
             RENDATIA_WindowManager.I.OpenWindow(null,null,"PausePanel",false,true,false);
             LocalSingletonBehaviour<GameTimer>.I.IsPause=true;
        }

        public void OnButtonSkipClick() {
           // The number is cleared before LoadLevel runs, so anything that reads it during the
           // load sees -1.
           GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame=-1;
           GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel,true,false,false);
        }

        /// <summary>
        /// Each comparison costs at least 3.5 seconds: 2 for the pulse and 1.5 after the verdict.
        /// Four comparisons therefore take about 14 seconds, and the last green-slot flight may
        /// still be moving when the coroutine ends.
        /// </summary>
        public IEnumerator DrawComparers(List<ComparerCakes.Compare> comparers, GameObject cake) {
            foreach (ComparerCakes.Compare c in comparers) {
                GameObject analog = null;
                switch (c.Type) {
                    case ComparerCakes.TypeIngredient.Shortcake:
                        analog = FindAnalogShortcake(cake, c.Ingredient.transform.localScale, c.Ingredient.GetComponent<Image>().sprite);
                        break;
                    case ComparerCakes.TypeIngredient.Topping:
                        analog = FindAnalogTopping(cake, c.Ingredient.transform.localScale, c.Ingredient.GetComponent<Image>().sprite);
                        break;
                    case ComparerCakes.TypeIngredient.Decor:
                        analog = FindAnalogDecor(cake, c.Ingredient.transform.localScale, c.Ingredient.GetComponent<Image>().sprite, c.Ingredient.transform.localPosition);
                        break;
                }
                // When no analog is found, only the compared ingredient pulses.
                if (analog != null) {
                    StartCoroutine(StartShrinkComparer(analog, 0.25f, 0.06f, 4));
                }
                StartCoroutine(StartShrinkComparer(c.Ingredient, 0.25f, 0.06f, 4));
                // Two seconds matches the pulse length: 4 cycles of 0.25 s up and 0.25 s down.
                yield return new WaitForSeconds(2);
                if (c.Success) {
                    // The target slot is chosen when the green slot is spawned. OpenOneSlot and
                    // the destroy run in the callback only once the move finishes.
                    GameObject slot=progressBar.GetFirstGreySlot();
                    GameObject greenSlot=Instantiate(greenSlotPrefab,c.Ingredient.transform.position,Quaternion.identity);
                    greenSlot.transform.parent=canvas2D.transform;
                    greenSlot.GetComponent<SlotItem>().StartMove(greenSlot.GetComponent<RectTransform>().position,slot.GetComponent<RectTransform>().position,700,()=>{
                         progressBar.OpenOneSlot();
                         Destroy(greenSlot);
                    });
                    AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_correct_item"),AudioManager.TypesAudioSource.Sfx,false);
                }  
                else
                {
                    AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("mg_wrong_item"),AudioManager.TypesAudioSource.Sfx,false);
                } 
                    
                    
                yield return new WaitForSeconds(1.5f);
            }
            yield return null;
        }

        /// <summary>
        /// Returns the first shortcake on the cake that has the same sprite asset and a local scale
        /// within 0.1 of size, or null when none matches.
        /// </summary>
        GameObject FindAnalogShortcake(GameObject target, Vector3 size, Sprite sprite) {
            CakeInfo ci = target.GetComponent<CakeInfo>();
            foreach(GameObject go in ci.Shortcakes) {
                if (go.GetComponent<Image>().sprite == sprite && Vector3.Distance(go.transform.localScale,size) < 0.1f) {
                    return go;
                }
            }
            return null;
        }

        GameObject FindAnalogTopping(GameObject target, Vector3 size, Sprite sprite) {
            CakeInfo ci = target.GetComponent<CakeInfo>();
            foreach (ToppingInfo ti in ci.Toppings) {
                if (ti.Topping.GetComponent<Image>().sprite == sprite && Vector3.Distance(ti.Topping.transform.localScale,size) < 0.1f) {
                    return ti.Topping;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like the shortcake search, but a decor must also sit within MinigameManager's
        /// ErrorDecorDistance of pos in local space.
        /// </summary>
        GameObject FindAnalogDecor(GameObject target, Vector3 size, Sprite sprite, Vector3 pos) {
            CakeInfo ci = target.GetComponent<CakeInfo>();
            foreach (DecorInfo di in ci.Decors) {
                if (di.Decor.GetComponent<Image>().sprite == sprite 
                    && Vector3.Distance(di.Decor.transform.localScale,size) < 0.1f
                    && Vector3.Distance(di.Decor.transform.localPosition,pos) < LocalSingletonBehaviour<MinigameManager>.I.ErrorDecorDistance) {
                        return di.Decor;
                    }
            }
            return null;
        }

        /// <summary>
        /// Each of the it cycles drives t from 0 up to time and back down, scaling by 1 + power ×
        /// Sample(t/time). With power 0.06 the piece peaks at 1.06 times its start size, and 4
        /// cycles of 0.25 s last about 2 seconds. t carries over between cycles, and Sample clamps
        /// any small overshoot past 0 or time.
        /// </summary>
        IEnumerator StartShrinkComparer(GameObject compare, float time, float power, int it) {
            float t = 0;
            // The wobble runs alongside the pulse, not before it.
            StartCoroutine(StartRotateComparer(compare, 10, 2));
            Vector3 startSize = compare.transform.localScale;
            for (int i = 0; i < it; i++) {
                while (t < time) {
                    compare.transform.localScale = startSize + startSize * power * Sample(t / time, false);
                    t += Time.deltaTime;
                    yield return null;
                }
                while (t > 0) {
                    compare.transform.localScale = startSize + startSize * power * Sample(t / time, false);
                    t -= Time.deltaTime;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Swings z from 0 to -2, back to 0, on to +2 and back, at power degrees per second. At 10,
        /// each leg takes 0.2 s, so 2 cycles last about 1.6 s. Frames inside a leg write zAngle
        /// itself, while the end of each leg snaps z to startAngle - 2, startAngle or startAngle +
        /// 2.
        /// </summary>
        IEnumerator StartRotateComparer(GameObject compare, float power, int it) {
            Vector3 startSize = compare.transform.localScale;
            float startAngle = compare.transform.localEulerAngles.z;
            float zAngle = 0;
            for (int i = 0; i < it; i++) {
                while (zAngle > -2) {
                    zAngle -= power * Time.deltaTime;
                    compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,zAngle);
                    yield return null;
                }       
                compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,startAngle - 2);
                while (zAngle < 0) {
                    zAngle += power * Time.deltaTime;
                    compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,zAngle);
                    yield return null;
                }
                compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,startAngle);
                while (zAngle < 2) {
                    zAngle += power * Time.deltaTime;
                    compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,zAngle);
                    yield return null;
                }
                compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,startAngle + 2);
                while (zAngle > 0) {
                    zAngle -= power * Time.deltaTime;
                    compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,zAngle);
                    yield return null;
                }
                compare.transform.localEulerAngles = new Vector3(compare.transform.localEulerAngles.x,compare.transform.localEulerAngles.y,startAngle);
            }
        }

        /// <summary>
        /// An S-shaped ease: 0 maps to 0, 0.5 to 0.5 and 1 to 1, while 0.25 maps to about 0.017, so
        /// the pulse starts and ends slowly. The sine term reshapes the clamped input first. The
        /// value is then folded around 0.5, and each half is eased as 1 - (1 - |x|)².
        /// </summary>
        float Sample (float factor, bool visibleInEndedState) {
            float pfS = Mathf.Clamp01 (factor);
               
                pfS -= Mathf.Sin (pfS * Mathf.PI * 2) / (Mathf.PI * 2);

                pfS = pfS * 2 - 1;
                float  pfSign = Mathf.Sign (pfS);
                pfS = (1 - Mathf.Abs (pfS));
                pfS = 1 - pfS * pfS;
                pfS = pfSign * pfS * 0.5f + .5f;

                return pfS;
        }

        /// <summary>
        /// Piecewise parabolas: 0 gives 0 and 1 gives 1.0, and the later segments bottom out at
        /// 0.75, 0.9375 and 0.984375.
        /// </summary>
        float BounceLogic(float val) {
            if (val < 0.363636f) { 
                val = 7.5685f * val * val; 
            } else if (val < 0.727272f) { 
                val -= 0.545454f;
                val = 7.5625f * val * val + 0.75f; 
            } else if (val < 0.90909f) { 
                val -= 0.818181f;
                val = 7.5625f * val * val + 0.9375f; 
            } else { 
                val -= 0.9545454f;
                val = 7.5625f * val * val + 0.984375f; 
            }

            return val;
        }
	}
}
