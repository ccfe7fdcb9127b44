/*
 * Shows one environment sprite chosen by level. Setting ValueUpgrade asks ResourcesManager for the
 * sprite under resourcesKey, the current world and that level, and assigns it to the
 * SpriteRenderer, which is looked up once and then cached.
 */
using UnityEngine;

public class EnvironmentObject : MonoBehaviour
{
    [SerializeField]
    private string resourcesKey;
    public string Key;
    private int valueUpgrade;
    private SpriteRenderer spriteRenderer;

    public string ResourcesKey
    {
        get
        {
            return resourcesKey;
        }
    }

    public int ValueUpgrade
    {
        get
        {
            return valueUpgrade;
        }

        set
        {
            valueUpgrade = value;
            // When no sprite exists for the level, the null result leaves the renderer drawing
            // nothing.
            SpriteRenderer.sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetEnvironment(resourcesKey, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), ValueUpgrade);
        }
    }

    public SpriteRenderer SpriteRenderer
    {
        get
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return spriteRenderer;
        }
    }

    public void UpdateValue(int valueUpgrade)
    {
        ValueUpgrade = valueUpgrade;
    }
}
