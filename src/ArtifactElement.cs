/*
 * Drives one shop slot for a tiered artifact: it reads the owned tier from UserData, shows that
 * tier's sprite, prices the next tier from ConfigManager and enables the buy button when the
 * piasters balance covers it. ArtifactShop calls CheckUnlock, then calls SetActive for each
 * unlocked slot. Hovering opens the shared PanelArtifactBuy as a preview and swaps in the next
 * tier's sprite. Clicking runs Buy, which reveals the panel's buttons and sets the shop-wide IsBuy
 * flag, so Show, Hide and further Buy calls stand still. The panel answers through OnBuyCallback,
 * which charges, saves, refreshes the slot and clears the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using RENDATIA;
using System;

public class ArtifactElement : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler { 

    [SerializeField] private TextMeshProUGUI costText;
    [SerializeField] private Button buttonBuy;
    [SerializeField] private RectTransform plateTitle;
    /// <summary>
    /// Level whose saved score must reach that level's goal before this slot opens; zero or less
    /// means the slot is always unlocked.
    /// </summary>
    [SerializeField] private int levelUnlock;
    [SerializeField] private Sprite buttonBuyNormalSprite;
    [SerializeField] private Sprite buttonBuyDisabledSprite;
    /// <summary>
    /// Anchor whose position the shared buy panel is moved to in Show.
    /// </summary>
    [SerializeField] private GameObject pointDescPanel;
    /// <summary>
    /// Prefix of the config entries (key + "_" + tier) and selector for the switches at the end of
    /// the class; the name, description and bar data only come out filled when the key matches a
    /// case there.
    /// </summary>
    [SerializeField] private string keyArtifact = "default_artifact";
    /// <summary>
    /// Passed into the achievement notification once the last tier is bought.
    /// </summary>
    [SerializeField] private int ID;

    /// <summary>
    /// Starts as an empty delegate so OnBuyCallback can raise it without a null check.
    /// </summary>
    public event Action OnBuy = () => { };

    /// <summary>
    /// Owned tier as stored in UserData; -1 is the state with no tier bought, and the tier on offer
    /// is always upgradeValue + 1.
    /// </summary>
    private int upgradeValue = -1;
    /// <summary>
    /// False once no sprite exists for the next tier, which this class treats as fully upgraded.
    /// </summary>
    private bool canUpgradeNext;
    /// <summary>
    /// Cached result of CheckUnlock; Show and Hide do nothing while it is false.
    /// </summary>
    private bool unlocked;
    private bool isBuy;

    public int LevelUnlock { get { return levelUnlock; } }

    /// <summary>
    /// Проверка на то, можно ли разблокировать этот артефакт. 
    /// </summary>
    /// <returns>True, если условия для открытия выполнены, False - в обратном случае</returns>
    public bool CheckUnlock()
    {
        // Example: with levelUnlock 5 and a goal of 1000, a saved dump for level 5 with 1000 or
        // more scores unlocks the slot; with no saved dump it stays locked.
        if (levelUnlock > 0)
        { 
                if (GlobalSingletonBehaviour<UserData>.I.GetLevelDump(levelUnlock, true) != null)
                {
                    if (GlobalSingletonBehaviour<UserData>.I.GetLevelDump(levelUnlock, true).Scores >= GlobalSingletonBehaviour<LevelData>.I.GetLevel(levelUnlock).Goal)
                    {
                        unlocked = true;
                    }
                    else
                    {
                        unlocked = false;
                    }
                }
                else
                {
                    unlocked = false;
                }
        }
        else { unlocked = true; }

        return unlocked;
    }

    /// <summary>
    /// Заполняет информацию. Происходит сразу после проверки разблокировки
    /// </summary>
    public void SetActive()
    {
        // Re-read on every call, so calling again after SaveArtifact picks up the new tier.
        upgradeValue = GlobalSingletonBehaviour<UserData>.I.GetArtifact(keyArtifact);

        // Reset to full alpha first, because Hide and OnBuyCallback dim the image for a slot with
        // no tier.
        GetComponent<Image>().color = new Color(1, 1, 1, 1);
        GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);

        // Probes the next tier's sprite: null means no further tier, so the cost plate, title and
        // buy button are hidden.
        if (GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact) == null) 
        {
            canUpgradeNext = false;

            costText.transform.parent.gameObject.SetActive(false);
            plateTitle.gameObject.SetActive(false);
            buttonBuy.gameObject.SetActive(false);
        }
        else
        {
            canUpgradeNext = true;
           
        }

        // With no tier bought, the slot previews tier 0's sprite at half alpha.
        if (upgradeValue.Equals(-1))
        {
            GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact);
            GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        }

        // Price and button state are only set when a next tier exists.
        if (canUpgradeNext)
        {
            costText.text = GetCostUpgrade().ToString();
            CheckReady(GlobalSingletonBehaviour<UserData>.I.GetPiasters());
        }
    }

    /// <summary>
    /// Interactivity and button sprite come from the same comparison, so they always agree.
    /// </summary>
    private void CheckReady(int piasters) 
    {
        buttonBuy.interactable = ( piasters >= GetCostUpgrade());
        buttonBuy.GetComponent<Image>().sprite = piasters >= GetCostUpgrade() ? buttonBuyNormalSprite : buttonBuyDisabledSprite;
    }

    /// <summary>
    /// Cost of the next tier: for key speedwaiter at tier 0 it reads property cost of entry
    /// speedwaiter_1.
    /// </summary>
    private int GetCostUpgrade() 
    {
        return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(keyArtifact + "_" + (upgradeValue + 1), "cost"));
    }

    /// <summary>
    /// Keeps the buy button in step with the balance; subscribed in Start, skipped once fully
    /// upgraded.
    /// </summary>
    private void OnPiastersChanged(int piasters)
    {
        if (canUpgradeNext) 
        {
            CheckReady(piasters);
        }
        
    }

    /// <summary>
    /// True only when the balance covers the next tier's cost and such a tier exists.
    /// </summary>
    private bool CanUpgrade(int piasters) 
    {
        if (piasters >= GetCostUpgrade())
        {
            if (canUpgradeNext)
            {
                return true;
            }
            else { return false; }
        }
        else {
            return false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Show();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Hide();
    }

    /// <summary>
    /// Clicking anywhere on the slot buys, just as the buy button's onClick does; while a purchase
    /// is pending, the IsBuy check in Buy turns repeat calls away.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        Buy();
    }

    /// <summary>
    /// Charges nothing itself; it only opens the confirmation step. Its checks run in order: next
    /// tier exists, balance covers it, no purchase pending.
    /// </summary>
    public void Buy() 
    {
        if (canUpgradeNext == false)
        {
            return;
        }

        if (CanUpgrade(GlobalSingletonBehaviour<UserData>.I.GetPiasters()) == false) 
        {
            return;
        }

        if (LocalSingletonBehaviour<ArtifactShop>.I.IsBuy)
        {
            return;
        }

        // Set before the buttons appear, so Hide, fired when the pointer leaves the slot to press
        // them, leaves the panel open.
        LocalSingletonBehaviour<ArtifactShop>.I.IsBuy = true;

        // Show opened the panel with its buttons hidden; revealing them turns the preview into a
        // confirmation whose answer reaches OnBuyCallback.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelArtifactBuy").GetComponent<PanelArtifactBuy>().SetActiveButtons(true);

        NotificationCenter.DefaultCenter().PostNotification(this, "OnPanelAcceptArtifactOpen");
    }

    /// <summary>
    /// Receives true from the panel's accept button and false from refuse.
    /// </summary>
    public void OnBuyCallback(bool result) 
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "OnArtifactBuyCallback");

        if (result)
        {
            OnBuy();
            // Charged before SaveArtifact and SetActive advance upgradeValue, so GetCostUpgrade
            // still prices the tier just bought.
            GlobalSingletonBehaviour<UserData>.I.SubtractPiasters(GetCostUpgrade());
            GlobalSingletonBehaviour<UserData>.I.SaveArtifact(keyArtifact, upgradeValue + 1);

            // Reloads the tier and rebuilds sprite, price and button, hiding them if this was the
            // last tier.
            SetActive();
        }

        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelArtifactBuy", false, false);

        // Hide did not run while IsBuy was set, so the hover look is undone here: dimmed when no
        // tier is owned, otherwise the owned tier's sprite.
        if (upgradeValue <= -1)
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);

            // No sprite beyond the owned tier means every tier is bought, so the achievement is
            // posted with this slot's ID.
            if (GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact) == null)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("buyallartifacts", ID, true, 1));
            }
        }
        // Cleared last, so hovering and buying resume only after the panel is closed.
        LocalSingletonBehaviour<ArtifactShop>.I.IsBuy = false;
    }

    /// <summary>
    /// Opens the shared panel as a preview of the next tier; the guards keep it away from locked or
    /// maxed slots and from replacing a pending purchase.
    /// </summary>
    public void Show() 
    {
        if (!unlocked)
        {
            return;
        }

        if (canUpgradeNext == false)
        {
            return;
        }

        if (LocalSingletonBehaviour<ArtifactShop>.I.IsBuy)
        {
            return;
        }

        // Carries current and next tier values for the bar.
        SkillMeterData skillMeterData = GetSkillMeterData(keyArtifact, upgradeValue);

        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelArtifactBuy").GetComponent<PanelArtifactBuy>().SetActiveButtons(false);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelArtifactBuy").GetComponent<PanelArtifactBuy>().SkillMeterProgressBar.UpdateBar(skillMeterData.Value, skillMeterData.MaxValue, skillMeterData.DemoValue, skillMeterData.Type);
        // Passing OnBuyCallback makes this element the target of whichever panel button is pressed
        // later.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelArtifactBuy").GetComponent<PanelArtifactBuy>().Init(
            LocalizationManager.GetLocalizedString(
                GetIDArtifact(keyArtifact) + "_name"), 
                string.Format(LocalizationManager.GetLocalizedString(GetIDArtifact(keyArtifact) + "_desc"),
                GetValueUpgradeForBar(keyArtifact, upgradeValue)
                ),
                OnBuyCallback);

        // One panel serves every slot, so it is moved to this slot's anchor each time.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelArtifactBuy").transform.position = pointDescPanel.transform.position;

        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelArtifactBuy", false, true, false);
        // With no tier owned, the sprite is already tier 0, so only the alpha is raised; otherwise
        // the next tier's sprite is swapped in.
        if (upgradeValue <= -1)
        {
            GetComponent<Image>().color = Color.white;
        }
        else
        {
            GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact);
        }
    }

    /// <summary>
    /// Mirror of Show under the same guards: closes the panel and restores the slot's resting look.
    /// </summary>
    public void Hide()
    {
        if (!unlocked)
        {
            return;
        }

        if (canUpgradeNext == false)
        {
            return;
        }
        if (LocalSingletonBehaviour<ArtifactShop>.I.IsBuy)
        {
            return;
        }
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelArtifactBuy", false, false);
        if (upgradeValue <= -1)
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);
        }
    }

    private void Start()
    {
        // Paired with the removal in OnDestroy, so UserData's event stops calling this element
        // once it is destroyed.
        GlobalSingletonBehaviour<UserData>.I.OnPiastersChanged += OnPiastersChanged;
        buttonBuy.onClick.AddListener(OnBuyClick);
    }

    private void OnBuyClick() 
    {
        Buy();
    }

    private void OnDestroy()
    {
        GlobalSingletonBehaviour<UserData>.I.OnPiastersChanged -= OnPiastersChanged;
    }

    /// <summary>
    /// Maps an artifact key to its localization prefix; Show appends _name and _desc.
    /// </summary>
    private string GetIDArtifact(string key) 
    {
        switch (key) 
        {
            case "speedwaiter": return "artifactshop_txt_artifact01";
            case "startmood": return "artifactshop_txt_artifact02";
            case "speeddog": return "artifactshop_txt_artifact03";
            case "timewait": return "artifactshop_txt_artifact04";
            case "firework": return "artifactshop_txt_artifact05";
            default: return string.Empty;
        }
    }
    /// <summary>
    /// Number formatted into the description: a fixed step for most keys. For firework it is the
    /// tips difference between next and current tier, e.g. 20 at tier 0 and 30 at tier 1 give 10.
    /// </summary>
    private int GetValueUpgradeForBar(string idArtifact, int currentUpgrade)
    {
        switch (idArtifact)
        {
            case "speedwaiter": return 10;
            case "startmood": return 10;
            case "timewait": return 8;
            case "firework": return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (upgradeValue + 1), "tips")) - Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (upgradeValue), "tips"));
            case "speeddog": return 10;
            default: return 0;
        }
    }
    
    /// <summary>
    /// Current tier goes into Value and next tier into DemoValue; an unmatched key returns the
    /// object as constructed.
    /// </summary>
    private SkillMeterData GetSkillMeterData(string idArtifact, int currentUpgrade) 
    {
        SkillMeterData skillMeterData = new SkillMeterData();
        switch (idArtifact)
        {
            case "speedwaiter":
                // Fractional config value scaled by 100 and rounded, e.g. 1.15 becomes 115 against
                // a maximum of 130.
                skillMeterData.Value = (Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade), "speed")) * 100));
                skillMeterData.DemoValue = (Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade + 1), "speed")) * 100));
                skillMeterData.MaxValue = 130;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;

            case "startmood":
                skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade), "mood")); ;
                skillMeterData.DemoValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" +  (currentUpgrade + 1), "mood"));
                skillMeterData.MaxValue = 9;
                skillMeterData.Type = SkillMeterData.Types.Mood;
                break;

            case "timewait":
                // 80 times the config time, rounded, plus the current world's wait from GameConst:
                // 0.25 with a wait of 60 gives 80. DemoValue adds the same 8 that
                // GetValueUpgradeForBar reports.
                skillMeterData.Value = (Mathf.RoundToInt(80 * Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue("timewait" + "_" + (currentUpgrade), "time"))) + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld()));
                skillMeterData.DemoValue = (skillMeterData.Value + 8);
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;

            case "firework":
                skillMeterData.Value = (Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade), "tips")));
                skillMeterData.DemoValue = (Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" +  (currentUpgrade + 1), "tips")));
                skillMeterData.MaxValue = 100;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;

            case "speeddog":
                skillMeterData.Value = (Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade), "speed")) * 100));
                skillMeterData.DemoValue = (Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade + 1), "speed")) * 100));
                skillMeterData.MaxValue = 130;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
        }
        return skillMeterData;
    }
}
