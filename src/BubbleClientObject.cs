/*
 * Shows the speech bubble above a customer. Show clears the bubble, puts a menu, money or product
 * object under firstOrderParent, switches on extra bubble sprites for second and third orders, and
 * fades every sprite in sprites from transparent to opaque. Hide fades the same list out, and
 * Clean deactivates the bubble parts and destroys the shown object. GlowingOn drives a pulsing
 * highlight coroutine, which both fades switch off on each frame. After an order bubble finishes
 * fading in, the owning BaseClientObject, set by Init, re-checks whether the glow should come
 * back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/*----Main Parameters----*/
public class BubbleClientObject : MonoBehaviour
{
    /// <summary>
    /// Values match order counts so callers can cast a count straight to this type. Menu is 0 and
    /// Money is -1, outside the count range.
    /// </summary>
    public enum Type
    {
        Money = -1,
        Menu = 0,
        One = 1,
        Two = 2,
        Three = 3
    }
    [SerializeField]
    private Sprite angryBubbleSprite;
    [SerializeField]
    private Sprite neutralBubbleSprite;
    [SerializeField]
    private SpriteRenderer bubbleSprite;
    [SerializeField]
    private SpriteRenderer bubble2Sprite;
    [SerializeField]
    private SpriteRenderer bubble3Sprite;
    [SerializeField]
    private SpriteRenderer glowBubbleSprite;
    /// <summary>
    /// Setting false stops any running pulse and hides the glow. Setting true restarts the pulse
    /// from its lowest alpha, even when one is already running.
    /// </summary>
    public bool GlowingOn
    {
        get { return glowingOn; }

        set
        {
            glowingOn = value;
            if (!value)
            {
                if(glowingCoroutine != null)
                {
                    StopCoroutine(glowingCoroutine);
                }
                glowBubbleSprite.gameObject.SetActive(false);
            }
            else
            {
                if (glowingCoroutine != null)
                {
                    StopCoroutine(glowingCoroutine);
                }
                glowingCoroutine = Glowing(1.95f);
                StartCoroutine(glowingCoroutine);
            }
        }
    }
    private bool glowingOn;
    /// <summary>
    /// Holds the running Glowing enumerator so it can be stopped by reference.
    /// </summary>
    private IEnumerator glowingCoroutine;
    [SerializeField]
    private ParticleSystem showOrderEffect;
    [SerializeField]
    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    [SerializeField]
    private GameObject firstOrderParent;

    private BaseClientObject baseClientObject;

    /*----Const----*/
    private const float SIZE_PRODUCTS = 0.35f;

    /*----Base functions----*/
    private void Awake()
    {
        // Registers every SpriteRenderer found on the transforms from GetChildsDeep so the fades
        // reach all bubble parts. Entries assigned in the inspector stay in front of them.
        List<Transform> spritesTransform = transform.GetChildsDeep();
        List<SpriteRenderer> spritesRender = new List<SpriteRenderer>();
        foreach (Transform sprite in spritesTransform)
        {
            if (sprite.GetComponent<SpriteRenderer>() != null)
            {
                spritesRender.Add(sprite.GetComponent<SpriteRenderer>());
            }
        }
        sprites.AddRange(spritesRender);
        //Opacity to zero
        Clean();
    }
    /*----Main functions----*/
    /*Set link to client*/
    public void Init(BaseClientObject baseClientObject)
    {
        this.baseClientObject = baseClientObject;
    }
    public void Show(List<ClientOrder> orders, Type type, float speedShow = 3)
    {
        // Stopping all coroutines first ends any fade or glow in progress, so a new bubble never
        // competes with an old fade.
        StopAllCoroutines();
        Clean();
        bubbleSprite.gameObject.SetActive(true);
        // The order list is read only for product types, so Menu and Money may pass null. One,
        // Two, Three and any cast value outside the enum need at least one order.
        switch (type)
        {
            case Type.Money:
                EnableFirstOrder(GetMoney());
                break;
            case Type.Menu:
                EnableFirstOrder(GetMenu());
                break;
            case Type.One:
                // One product object is built for the current world, with SIZE_PRODUCTS as its
                // size argument. Two and Three add plain extra bubble sprites, not more products.
                EnableFirstOrder(BaseFactory.GetProduct(orders[0].Product, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), SIZE_PRODUCTS));
                break;
            case Type.Two:
                EnableFirstOrder(BaseFactory.GetProduct(orders[0].Product, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), SIZE_PRODUCTS));
                EnableSecondOrder();
                break;
            case Type.Three:
                EnableFirstOrder(BaseFactory.GetProduct(orders[0].Product, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), SIZE_PRODUCTS));
                EnableSecondOrder();
                EnableThirdOrder();
                break;
            default:
                EnableFirstOrder(BaseFactory.GetProduct(orders[0].Product, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), SIZE_PRODUCTS));
                break;

        }
        // Only order bubbles re-check the glow when the fade-in ends; menu and money bubbles fade
        // in with no callback.
        if (type == Type.One || type == Type.Two || type == Type.Three)
            StartCoroutine(Showing(speedShow, OnFinishShowingOrder));
        else
            StartCoroutine(Showing(speedShow));
    }

    private void OnFinishShowingOrder()
    {
        // Uses the current inventory, so a held product matching the first order lights the glow
        // that the fade kept off.
        baseClientObject.CheckBubbleGlowing(LocalSingletonBehaviour<InventoryManager>.I.Products);
    }

    public void PlayOrderEffect()
    {
        // The effect object is activated on first use before playing.
        if (!showOrderEffect.gameObject.activeSelf)
            showOrderEffect.gameObject.SetActive(true);
        showOrderEffect.Play();
    }
    public void SetNeutralBubble()
    {
        bubbleSprite.sprite = neutralBubbleSprite;
    }
    public void SetAngryBubble()
    {
        bubbleSprite.sprite = angryBubbleSprite;
    }
    public void Hide(float speedHide = 3)
    {
        // Fades alpha down without deactivating anything; Clean or the next Show resets the parts.
        StopAllCoroutines();
        StartCoroutine(Hiding(speedHide));
    }
    /*Sub functions*/
    private void EnableFirstOrder(GameObject obj)
    {
        // Parents the new object under firstOrderParent, zeroes its rotation and sets local z to
        // -1. Every renderer under that parent is then added to the faded list.
        obj.transform.SetParent(firstOrderParent.transform);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localPosition = new Vector3(0, 0, -1);
        sprites.AddRange(firstOrderParent.GetComponentsInChildren<SpriteRenderer>());
    }
    private void EnableSecondOrder()
    {
        bubble2Sprite.gameObject.SetActive(true);
    }
    private void EnableThirdOrder()
    {
        bubble3Sprite.gameObject.SetActive(true);
    }
    /*Opacity to zero*/
    public void Clean()
    {
        // Deactivates all bubble parts and resets the neutral sprite. The shown product or icon
        // objects are destroyed, and Unity removes them at the end of the frame.
        if(glowBubbleSprite!=null)
            glowBubbleSprite.gameObject.SetActive(false);
        if (bubble2Sprite != null)
            bubble2Sprite.gameObject.SetActive(false);
        if(bubble3Sprite !=null)
            bubble3Sprite.gameObject.SetActive(false);
        if (bubbleSprite != null)
        {
            bubbleSprite.gameObject.SetActive(false);
            SetNeutralBubble();
        }
        foreach(Transform t in firstOrderParent.transform)
        {
            Destroy(t.gameObject);
        }
        // Drops list entries whose renderers are already gone. Objects destroyed in this same call
        // may stay listed until the frame ends, and the fades skip null entries for that case.
        RemoveEmptySprites();
    }

    public void RemoveEmptySprites()
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (sprites[i] == null)
            {
                sprites.RemoveAt(i);
                // Stepping back after RemoveAt keeps the index on the element that shifted into
                // the removed slot.
                i--;
            }
        }
    }
    /// <summary>
    /// Sets alpha to value on sprites under firstOrderParent whose name is in names, matching each
    /// name at most as many times as it occurs in the list; every other sprite gets exceptionValue.
    /// For example, with names ["Layer","Layer"] and three sprites named Layer, the first two get
    /// value and the third gets exceptionValue. With null names, every sprite gets exceptionValue.
    /// </summary>
    public void SetOpacityForOrders(float value, List<string> names, float exceptionValue = 1)
    {
        Debug.Log("SetOpacityForOrders " + names);
        List<string> checkedNames = new List<string>();
        List<Transform> spr = firstOrderParent.transform.GetChildsDeep();
        foreach (Transform sprite in spr)
        {
            if(sprite.GetComponent<SpriteRenderer>() != null)
            { 
                if(names != null)
                    Debug.Log("Sprite with name " + sprite.name+ ", contains: "+ names.Contains(sprite.name));
                if (names != null && names.Where(x => x.Equals(sprite.name)).Count() > checkedNames.Where(x => x.Equals(sprite.name)).Count())
                {
                    // A matched sprite whose name contains "Topping" is changed only when its
                    // parent's name is also listed. Otherwise it is skipped and keeps its current
                    // alpha.
                    if (sprite.name.Contains("Topping"))
                    {
                        if (names.Contains(sprite.parent.name))
                        {
                            sprite.GetComponent<SpriteRenderer>().color = new Color(sprite.GetComponent<SpriteRenderer>().color.r, sprite.GetComponent<SpriteRenderer>().color.g, sprite.GetComponent<SpriteRenderer>().color.b, value);
                            checkedNames.Add(sprite.name);
                        }
                        else continue;
                    }
                    else
                    {
                        sprite.GetComponent<SpriteRenderer>().color = new Color(sprite.GetComponent<SpriteRenderer>().color.r, sprite.GetComponent<SpriteRenderer>().color.g, sprite.GetComponent<SpriteRenderer>().color.b, value);
                        checkedNames.Add(sprite.name);
                    }
                    //Opacity
                }
                else
                {
                    sprite.GetComponent<SpriteRenderer>().color = new Color(sprite.GetComponent<SpriteRenderer>().color.r, sprite.GetComponent<SpriteRenderer>().color.g, sprite.GetComponent<SpriteRenderer>().color.b, exceptionValue);
                }
            }
        }
    }
    /*Scrap*/
    private GameObject GetMenu()
    {
        // Built fresh on each Show and destroyed by the next Clean.
        GameObject go = new GameObject("Menu");
        SpriteRenderer render = go.AddComponent<SpriteRenderer>();
        render.sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetMenu();
        go.layer = 9;
        return go;
    }
    private GameObject GetMoney()
    {
        GameObject go = new GameObject("Money");
        SpriteRenderer render = go.AddComponent<SpriteRenderer>();
        render.sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetMoney();
        go.layer = 9;
        return go;
    }

    /*----Coroutines----*/
    /*Showing scene*/
    private IEnumerator Showing(float speed, Action finishShow = null)
    {
        // Alpha rises by DeltaTime × speed per frame, so the default speed of 3 reaches full
        // opacity after about a third of a second of game time. The last step may pass 1.
        float alpha = 0;
        while (alpha < 1)
        {
            //Opacity to one
            alpha += LocalSingletonBehaviour<GameTimer>.I.DeltaTime * speed;
            foreach (SpriteRenderer sprite in sprites)
            {
                if (sprite != null)
                {
                    Color color = sprite.color;

                    color.a = alpha;

                    sprite.color = color;
                }
            }
            // Glow is forced off on every frame of the fade.
            GlowingOn = false;
            yield return null;
        }
        if (finishShow != null)
            finishShow();
    }
    /*Hide scene*/
    private IEnumerator Hiding(float speed)
    {
        // Mirror of Showing, going from 1 down to 0 at DeltaTime × speed per frame, with no
        // callback.
        float alpha = 1;
        while (alpha > 0)
        {
            //Opacity to zero
            alpha -= LocalSingletonBehaviour<GameTimer>.I.DeltaTime * speed;
            foreach (SpriteRenderer sprite in sprites)
            {
                if (sprite != null)
                {
                    Color color = sprite.color;

                    color.a = alpha;

                    sprite.color = color;
                }
            }
            GlowingOn = false;
            yield return null;
        }
    }
    private IEnumerator Glowing(float speed)
    {
        glowBubbleSprite.gameObject.SetActive(true);
        bool decrease = false;
        // The pulse starts at alpha 0.1, climbs to 1 and falls back to 0.1, repeating. At speed
        // 1.95, one climb takes about 0.9 / 1.95 ≈ 0.46 s of game time.
        Color color = new Color(glowBubbleSprite.color.r, glowBubbleSprite.color.g, glowBubbleSprite.color.b, 0.1f);

        // Runs until GlowingOn becomes false. The direction flips on the frame after a bound is
        // passed, so alpha may slightly overshoot 0.1 or 1.
        while (GlowingOn)
        {
            if(decrease)
            {
                //Decrease
                if(color.a > 0.1f)
                    color.a -= LocalSingletonBehaviour<GameTimer>.I.DeltaTime * speed;
                else
                {
                    decrease = !decrease;
                }
            }
            else
            {
                //Increase
                if (color.a < 1)
                    color.a += LocalSingletonBehaviour<GameTimer>.I.DeltaTime * speed;
                else
                {
                    decrease = !decrease;
                }
            }
            glowBubbleSprite.color = color;
            yield return null;
        }
        glowBubbleSprite.gameObject.SetActive(false);
    }
}
