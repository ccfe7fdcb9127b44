/*
 * Drives one clickable shop plate that shows and sells the next level of a keyed upgrade. After
 * the shop starter reports ready, a coroutine loads the cost for level upgradeValue+1 in the
 * current world, subscribes to money changes and picks the plate sprite from affordability and
 * upgrade state. Hovering opens a shared "UpgradePanel" window as a preview without buttons. A
 * click opens the same window modally with buttons and waits for its purchase result, which calls
 * the subclass's OnBuy. A flag on UpgradeShopManager is shared by every plate so only one buy
 * panel is open at a time. Notifications by Key can switch the plate off and on, and can place the
 * tutorial arrow on it.
 */
using System;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvatix.Core;

/// <summary>
/// Subclasses supply UpdateObject, GetKey and OnBuy and may override CheckNextUpgrade, GetCost,
/// Init, the hover handlers and the panel methods; Key is the base of every config and localization
/// lookup, formatted as "{Key}_{level}".
/// </summary>
public abstract class BasePlateUpgrade : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	/// <summary>
	/// Compared with the string in TurnOn/TurnOff notifications and with the tutorial arrow's
	/// NameObject, and used to build config and localization ids, so it must match the key spelling
	/// used in the config data.
	/// </summary>
	public string Key;

	/// <summary>
	/// inited stays false until WaitShopInit finishes, and every input handler returns early until
	/// then; available hides the sprite when false and blocks SetActiveAllObjects; switchAvailable
	/// is toggled by notifications and gates hover and click.
	/// </summary>
	protected bool inited, available = true, switchAvailable = true;
	/// <summary>
	/// Price of the next level in the current world, filled by GetCost; it stays 0 until that
	/// succeeds, so a plate whose lookup fails is treated as affordable by money &gt;= cost.
	/// </summary>
	protected int cost;
	/// <summary>
	/// Current level of this upgrade, set by Init; 0 makes WaitShopInit skip all setup, and config
	/// ids use this value plus one for the next level.
	/// </summary>
	protected int upgradeValue;
	/// <summary>
	/// Backing field for Upgraded; hover, exit and click all refuse to act once it is true.
	/// </summary>
	protected bool upgraded;

	/// <summary>
	/// Cached by the SpriteRenderer property on first use.
	/// </summary>
	protected SpriteRenderer spriteRenderer;

	/// <summary>
	/// Shown when the player can afford the next level and it is not yet bought; plateUnavailable
	/// is shown otherwise.
	/// </summary>
	[SerializeField] private Sprite plateAvailable;
	[SerializeField] private Sprite plateUnavailable;
	/// <summary>
	/// Only its world position is used, as the anchor passed to the upgrade panel.
	/// </summary>
	[SerializeField] private GameObject pointPanel;
	/// <summary>
	/// highColor is applied on hover, pressedColor for 0.1 s after a click, normalColor on exit and
	/// after the click flash.
	/// </summary>
	[SerializeField] private Color highColor, pressedColor, normalColor;

	/// <summary>
	/// Returns if this object is Upgraded or not. Also Change the SpriteRenderer's Sprite with Setter
	/// </summary>
	protected bool Upgraded
	{
		get { return upgraded; }
		set
		{
			// The setter refreshes the sprite right away, so setting Upgraded after a purchase
			// switches the plate to plateUnavailable without waiting for a money change.
			upgraded = value;
			UpdateSprite();
		}
	}

	/// <summary>
	/// Returns the Upgrade Value
	/// </summary>
	public int UpgradeValue
	{ get { return upgradeValue; } }

	/// <summary>
	/// Returns the object's SpriteRenderer Component.
	/// </summary>
	protected SpriteRenderer SpriteRenderer
	{
		get
		{
			// Lazy lookup so the component is found even when Init or UpdateSprite runs before
			// Awake has finished.
			if (spriteRenderer == null)
				spriteRenderer = GetComponent<SpriteRenderer>();
			return spriteRenderer;
		}
	}

	private static Dictionary<string, int> levelDegree1;
	private static Dictionary<string, int> levelDegree2;
	private static Dictionary<string, int> levelDegree3;
	private static Dictionary<string, int> levelDegree4;

	private void Awake()
	{
		// Setup is deferred to a coroutine because it needs LevelShopStarter to be ready, which
		// may happen after this Awake.
		StartCoroutine(WaitShopInit());

		// Each observed name matches a private handler below that takes the Notification for that
		// message.
		NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
		NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
		NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
	}

	private void TurnOnObject(Notification notification)
	{
		// The payload must be a string key; a different payload type would throw on this cast.
		// Only the plate whose Key matches reacts.
		if (!((string) notification.data).Equals(Key))
			return;

		switchAvailable = true;
	}

	private void TurnOffObject(Notification notification)
	{
		if (!((string) notification.data).Equals(Key))
			return;

		switchAvailable = false;
	}

	private void SetActiveAllObjects(Notification notification)
	{
		// Plates made unavailable ignore the global switch, so switchAvailable keeps whatever
		// value it had.
		if(!available)
			return;
		
		// The payload is a bool; true re-enables input on every available plate at once, false
		// disables it.
		switchAvailable = (bool)notification.data;
	}

	private void OnRotateArrow(Notification notification)
	{
		// The payload must be a DataTutorialArrow; only the plate named in it asks the
		// TutorialManager to point the arrow at this game object.
		DataTutorialArrow auxDataTutorial = (DataTutorialArrow)notification.data;

		if(!auxDataTutorial.NameObject.Equals(Key))
			return;
		
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(gameObject, auxDataTutorial.SideArrow, auxDataTutorial.OffsetArrow);
	}

	protected virtual System.Collections.IEnumerator WaitShopInit()
	{
		// Polls once per frame until the shop starter is ready, so everything below sees its data.
		while (!LocalSingletonBehaviour<LevelShopStarter>.I.Inited)
			yield return null;
		
		// A level of 0 means Init hid this plate; returning here leaves inited false, so the plate
		// never reacts to input. This also means Init must run before the starter reports ready,
		// or the plate is treated as level 0.
		if(UpgradeValue == 0)
			yield break;

		// Keeps the sprite in step with the player's money; OnDestroy removes this handler.
		GlobalSingletonBehaviour<UserData>.I.OnMoneyChanged += UserData_I_OnMoneyChanged;

		// Order matters: GetKey runs first so CheckNextUpgrade, GetCost and UpdateObject see its
		// result, and GetCost runs before UpdateSprite so the affordability check uses the loaded
		// price.
		GetKey();
		CheckNextUpgrade();
		GetCost();
		UpdateSprite();
		UpdateObject();

		// Set last so hover and click stay blocked until the cost and sprite are in place.
		inited = true;
	}

	/// <summary>
	/// Called once at the end of setup to bring the scene object in line with the current level.
	/// </summary>
	protected abstract void UpdateObject();
	protected abstract void GetKey();
	/// <summary>
	/// Receives the panel's purchase result, true or false, before this class marks the plate
	/// upgraded.
	/// </summary>
	protected abstract void OnBuy(bool value);

	/// <summary>
	/// Hook that runs after GetKey and before GetCost; empty here.
	/// </summary>
	protected virtual void CheckNextUpgrade()
	{
	}

	/// <summary>
	/// Money change handler; it only re-checks affordability through UpdateSprite.
	/// </summary>
	private void UserData_I_OnMoneyChanged()
	{
		UpdateSprite();
	}

	/// <summary>
	/// Update the Sprite with availability and if was upgraded
	/// </summary>
	protected void UpdateSprite()
	{
		// A null sprite hides the plate visually while leaving the object active.
		if (!available)
		{
			SpriteRenderer.sprite = null;
			return;
		}

		// Money is read for the current world only. Example: money 120, cost 100 and not upgraded
		// gives plateAvailable; after Upgraded is set true the same money gives plateUnavailable.
		SpriteRenderer.sprite = GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld()) >= cost && !Upgraded ? plateAvailable : plateUnavailable;
	}

	/// <summary>
	/// Get the cost of the specified upgrade
	/// </summary>
	protected virtual void GetCost()
	{
		// Reads the next level's price from the config row "{Key}_{upgradeValue+1}" and the column
		// "CostUpgradeWorld{world}". Example: Key "Soda", upgradeValue 1, world 2 reads row
		// "Soda_2", column "CostUpgradeWorld2".
		try
		{
			// Any failure in the lookup or the conversion is swallowed, and cost keeps its
			// previous value, which is 0 if no lookup ever succeeded.
			cost = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", Key, upgradeValue + 1), string.Format("CostUpgradeWorld{0}", GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld())));
		}
		catch
		{
		}
	}

	/// <summary>
	/// Initialize the entity with his upgrade value.
	/// </summary>
	/// <param name="upgradeValue">Upgrade value.</param>
	public virtual void Init(int upgradeValue)
	{
		// Stored before the shop starter is ready so WaitShopInit's level check sees it.
		this.upgradeValue = upgradeValue;
		// Level 0 deactivates the whole object; Init still runs the lines below.
		if (upgradeValue == 0)
		{
			gameObject.SetActive(false);
		}
		
		// Runs the setter, so the sprite is refreshed here too, using whatever cost holds at this
		// moment.
		Upgraded = false;
	}

	/// <summary>
	/// On hover the inited, upgraded and available the SpriteRenderer with HighColor
	/// </summary>
	protected virtual void OnEnter()
	{
		// The hover preview needs setup done, the level not yet bought and both availability flags
		// on; otherwise colour and panel stay as they are.
		if (!inited || upgraded || !available || !switchAvailable)
			return;

		// Opens the panel non-modal and without buttons, so it works as an information tooltip.
		SpriteRenderer.color = highColor;
		OpenPanel();
	}

	/// <summary>
	/// On hover the inited, upgraded and available the SpriteRenderer with NormalColor
	/// </summary>
	protected virtual void OnExit()
	{
		// Same guard as OnEnter, so a plate that became upgraded while hovered keeps its colour
		// and does not close the panel here.
		if (!inited || upgraded || !available || !switchAvailable)
			return;

		SpriteRenderer.color = normalColor;

		ClosePanel();
	}

	protected virtual UpgradePanel OpenPanel(bool modal = false)
	{
		// Fetches the shared window by the name "UpgradePanel"; this method fills it before
		// opening it.
		UpgradePanel panelUpgrade = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("UpgradePanel").GetComponent<UpgradePanel>();

		// The meter shows the current level and a demo of the next one, computed from the config
		// by GetSkillMeterData.
		SkillMeterData dataMeter = GetSkillMeterData(Key, UpgradeValue);
		panelUpgrade.SkillMeterProgressBar.UpdateBar(dataMeter.Value, dataMeter.MaxValue, dataMeter.DemoValue, dataMeter.Type);

		// Title and description ids are chosen from "{Key}_{UpgradeValue+1}"; the localized
		// description is a format string whose {0} is filled with GetValueForSkillMeter, and the
		// panel is placed at pointPanel's position with the current cost.
		panelUpgrade.Init(LocalizationManager.GetLocalizedString(GetIdUpgradeName(string.Format("{0}_{1}", Key, (UpgradeValue + 1)))), string.Format(LocalizationManager.GetLocalizedString(GetIdUpgradeDesc(string.Format("{0}_{1}", Key, UpgradeValue + 1))), GetValueForSkillMeter(Key, UpgradeValue)), cost, pointPanel.transform.position);

		// Buttons start hidden; OnPointerClick turns them on after this returns, so only a click
		// can lead to a purchase.
		panelUpgrade.SetActiveButtons(false);
		// modal is false for hover previews and true when called from a click.
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "UpgradePanel", false, modal, false);

		return panelUpgrade;
	}

	protected virtual UpgradePanel ClosePanel()
	{
		// Returns the panel component so callers can detach event handlers after closing.
		UpgradePanel upgradePanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("UpgradePanel").GetComponent<UpgradePanel>();

		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "UpgradePanel", false, false);
		return upgradePanel;
	}

	/// <summary>
	/// On Click call the UpgradePanel and pass his parameters
	/// </summary>
	/// <param name="eventData">Event data.</param>
	 public void OnPointerClick(PointerEventData eventData)
	{
		// Click is ignored until setup is done, while any plate's buy panel is open, after the
		// level is bought, when the current world's money is below cost, or when either
		// availability flag is off.
		if (!inited || LocalSingletonBehaviour<UpgradeShopManager>.I.OpenedBuyPanel || upgraded || GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld()) < cost || !available || !switchAvailable)
			return;

		// Brief pressed-colour flash; runs alongside the panel opening.
		StartCoroutine(ClickColor());

		// Set before opening so hover and exit on every plate stop acting while this panel is up;
		// Panel_OnResultPurchase clears it.
		LocalSingletonBehaviour<UpgradeShopManager>.I.OpenedBuyPanel = true;

		UpgradePanel upgradePanel = OpenPanel(true);

		// Buttons are enabled only on this click path, after OpenPanel has hidden them.
		upgradePanel.SetActiveButtons(true);

		// Detached again in Panel_OnResultPurchase; each click adds one handler, so the detach
		// keeps later results from reaching this plate twice.
		upgradePanel.OnResultPurchase += Panel_OnResultPurchase;

		// Tells other observers that a buy panel is open.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnPanelBuyOpen");
	}

	private void Panel_OnResultPurchase(bool success)
	{
		// The subclass handles the result before the plate is marked upgraded, whether or not the
		// purchase succeeded.
		OnBuy(success);

		// On success the setter also refreshes the sprite to plateUnavailable, and the purchase
		// sound plays.
		if (success)
		{
			Upgraded = true;

			SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("button_buy_click"), AudioManager.TypesAudioSource.Sfx, false);
		}

		// The window is closed and the shared flag cleared on both success and failure, so other
		// plates respond to hover and click again.
		ClosePanel();

		LocalSingletonBehaviour<UpgradeShopManager>.I.OpenedBuyPanel = false;

		UpgradePanel upgradePanel = ClosePanel();

		// Removes the handler added in OnPointerClick so this plate stops reacting to later
		// results from the panel.
		upgradePanel.OnResultPurchase -= Panel_OnResultPurchase;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// While a buy panel is open, hover must not reopen the window in preview mode over it.
		if (!LocalSingletonBehaviour<UpgradeShopManager>.I.OpenedBuyPanel)
			OnEnter();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		// While a buy panel is open, leaving a plate must not close that panel.
		if (!LocalSingletonBehaviour<UpgradeShopManager>.I.OpenedBuyPanel)
			OnExit();
	}

	protected System.Collections.IEnumerator ClickColor()
	{
		// Flashes pressedColor for 0.1 s, then goes back to normalColor whatever colour was set
		// before.
		SpriteRenderer.color = pressedColor;

		yield return new WaitForSeconds(0.1f);

		SpriteRenderer.color = normalColor;
	}

	private void OnDestroy()
	{
		// Removing a handler that was never added, as when setup was skipped for level 0, has no
		// effect.
		GlobalSingletonBehaviour<UserData>.I.OnMoneyChanged -= UserData_I_OnMoneyChanged;
	}

	/// <summary>
	/// Get the specified level value in %
	/// </summary>
	public int GetValueForSkillMeter(string key, int currentUpgrade)
	{
		// impKey names the current level row and impKeyUpgrade the next one; both follow the
		// "{Key}_{level}" scheme used for cost.
		string impKey = string.Format("{0}_{1}", key, currentUpgrade);
		string impKeyUpgrade = string.Format("{0}_{1}", key, currentUpgrade + 1);

		// Floats so the ratio below is not computed with integer division.
		float impValue = 0, impValueUpgrade = 0, originalLevel = 0;

		// Keys fall into three groups: a fixed 1, the next level's AdditionalCost taken as is, or
		// a percentage drop in WorkDuration or Cooldown measured against level 1.
		switch (key)
		{
			// Floor, table, furniture and wall keys return a fixed 1 regardless of level.
			case "KitchenFloor":
				return 1;
				
			case "ClientFloor":
				return 1;
				
			case "Table1":
				return 1;
				
			case "Table2":
				return 1;
				
			case "Table3":
				return 1;
				
			case "Table4":
				return 1;
				
			case "Table5":
				return 1;

			case "Furniture":
				return 1;
				
			case "Wall":
				return 1;
				
			// The value shown is the next level's AdditionalCost, read directly from the config.
			case "Decor1":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "Decor2":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "Decor3":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "Decor4":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "ShortcakeTopping1":
				// Level 1 is the base. Example: WorkDuration 10 at level 1, 8 at the current level
				// and 6 at the next gives (8 - 6) / 10 * 100 = 20.
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				// A next level with a longer duration than the current one gives a negative
				// result.
				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "ShortcakeTopping2":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "ShortcakeTopping3":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "ShortcakeTopping4":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "CakeOven1":
				// Same formula as the topping keys, also measured against level 1's WorkDuration.
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "CakeOven2":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "CakeOven3":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			case "CakeOven4":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			// Same as the decor keys: the next level's AdditionalCost as is.
			case "Biscuit":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "Soda":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "IceCream":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "IceCreamTopping1":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "IceCreamTopping2":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));
			case "Firework":
				// Uses Cooldown instead of WorkDuration. Example: 30 at level 1, 30 now and 24
				// next gives (30 - 24) / 30 * 100 = 20.
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "Cooldown"));
				impValue = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "Cooldown"));
				impValueUpgrade = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "Cooldown"));

				return Mathf.RoundToInt(((impValue - impValueUpgrade) / originalLevel) * 100);
			// Both capacity keys return a fixed 1.
			case "InventoryCapacity":
				return 1;
			case "CakeOvenTrays":
				return 1;
			default:
				break;
		}

		// Unlisted keys give 0 as the value inserted into the description.
		return 0;
	}

	private SkillMeterData GetSkillMeterData(string key, int currentUpgrade)
	{
		// Same level ids as GetValueForSkillMeter: current level and next level.
		string impKey = string.Format("{0}_{1}", key, currentUpgrade);
		string impKeyUpgrade = string.Format("{0}_{1}", key, currentUpgrade + 1);

		// originalLevel and originalLevelUpgrade are two fixed reference levels read from the
		// config; the other two are the current and next level values.
		float impValue = 0, impValueUpgrade = 0, originalLevel = 0, originalLevelUpgrade = 0;

		// Unlisted keys return this object as constructed, with no fields set here.
		SkillMeterData dataLevels = new SkillMeterData();

		// Fills the progress bar's current value, the preview value for the next level, its
		// maximum and the display type.
		switch (key)
		{
			case "KitchenFloor":
				// The current value is 80 plus the current world's customer wait time from
				// GameConst, the preview is one more and the bar tops out at 89. Example: a wait
				// time of 5 gives 85 now, 86 previewed.
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "ClientFloor":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Table1":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Table2":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Table3":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Table4":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Table5":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Furniture":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Wall":
				dataLevels.Value = 80 + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 89;
				dataLevels.Type = SkillMeterData.Types.Time;
				break;
			case "Decor1":
				// Starts at 25 plus the current level's AdditionalCost; the preview adds the next
				// level's AdditionalCost, on a bar of 50. Example: 5 now and 10 next give 30,
				// previewed as 40.
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "Decor2":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "Decor3":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "Decor4":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "ShortcakeTopping1":
				// For toppings the reference levels are 2 and 1; every value goes through
				// Convert.ToInt32 before becoming a float.
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 2), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				// Value is (level2 / level1 + (level1 - current) / level1) * 100, rounded.
				// Example: level 1 = 10, level 2 = 8 and the current level is 1 (10): (0.8 + 0) *
				// 100 = 80.
				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				// The preview adds the next level's drop against level 1. Continuing the example
				// with the next level at 8: 80 + (10 - 8) / 10 * 100 = 100, on a bar of 100.
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "ShortcakeTopping2":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 2), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "ShortcakeTopping3":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 2), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "ShortcakeTopping4":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 2), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "CakeOven1":
				// Ovens use level 3 instead of level 2 as the first reference, with the same
				// formula as the toppings.
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 3), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "CakeOven2":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 3), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "CakeOven3":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 3), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;

			case "CakeOven4":
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 3), "WorkDuration"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "WorkDuration"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "WorkDuration"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "WorkDuration"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "Biscuit":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "Soda":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "IceCream":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "IceCreamTopping1":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "IceCreamTopping2":
				dataLevels.Value = 25 + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "AdditionalCost"));
				dataLevels.DemoValue = dataLevels.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "AdditionalCost"));			
				dataLevels.MaxValue = 50;
				dataLevels.Type = SkillMeterData.Types.Tips;
				break;
			case "Firework":
				// Same formula on Cooldown, with levels 3 and 1 as references.
				originalLevel = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 3), "Cooldown"));
				originalLevelUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", key, 1), "Cooldown"));
				impValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKey, "Cooldown"));
				impValueUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(impKeyUpgrade, "Cooldown"));

				dataLevels.Value = Mathf.RoundToInt((originalLevel / originalLevelUpgrade + ((originalLevelUpgrade - impValue) / originalLevelUpgrade)) * 100);
				dataLevels.DemoValue = dataLevels.Value + Mathf.RoundToInt(((originalLevelUpgrade - impValueUpgrade) / originalLevelUpgrade) * 100);
				dataLevels.MaxValue = 100;
				dataLevels.Type = SkillMeterData.Types.Speed;
				break;
			case "InventoryCapacity":
				// Reads the field rather than currentUpgrade; the two match when called from
				// OpenPanel, which passes UpgradeValue.
				dataLevels.Value = this.upgradeValue;
				dataLevels.DemoValue = dataLevels.Value + 1;
				dataLevels.MaxValue = 4;
				dataLevels.Type = SkillMeterData.Types.Amount;
				break;
			case "CakeOvenTrays":
				// Counts trays directly: the bar shows the current level out of 4.
				dataLevels.Value = currentUpgrade;
				// Because min is current+1, this returns current+1 up to 4 and caps at 4 beyond
				// it. Example: current 3 gives 4, current 4 gives 4.
				dataLevels.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
				dataLevels.MaxValue = 4;
				dataLevels.Type = SkillMeterData.Types.Amount;
				break;
			default:
				break;
		}

		return dataLevels;
	}

	private string GetIdUpgradeName(string input)
	{
		// Maps "{Key}_{next level}" to a localization id; all levels of one key share a single
		// name id.
		switch (input)
		{
			case "CakeOven1_2":
				return "shop_txt_upgrade24_name";
			case "CakeOven1_3":
				return "shop_txt_upgrade24_name";
			case "CakeOven2_2":
				return "shop_txt_upgrade25_name";
			case "CakeOven2_3":
				return "shop_txt_upgrade25_name";
			case "CakeOven3_2":
				return "shop_txt_upgrade26_name";
			case "CakeOven3_3":
				return "shop_txt_upgrade26_name";
			case "CakeOven4_2":
				return "shop_txt_upgrade27_name";
			case "CakeOven4_3":
				return "shop_txt_upgrade27_name";
			case "ShortcakeTopping1_2":
				return "shop_txt_upgrade16_name";
			case "ShortcakeTopping1_3":
				return "shop_txt_upgrade16_name";
			case "ShortcakeTopping2_2":
				return "shop_txt_upgrade17_name";
			case "ShortcakeTopping2_3":
				return "shop_txt_upgrade17_name";
			case "ShortcakeTopping3_2":
				return "shop_txt_upgrade18_name";
			case "ShortcakeTopping3_3":
				return "shop_txt_upgrade18_name";
			case "ShortcakeTopping4_2":
				return "shop_txt_upgrade19_name";
			case "ShortcakeTopping4_3":
				return "shop_txt_upgrade19_name";
			case "Decor1_2":
				return "shop_txt_upgrade20_name";
			case "Decor2_2":
				return "shop_txt_upgrade21_name";
			case "Decor3_2":
				return "shop_txt_upgrade22_name";
			case "Decor4_2":
				return "shop_txt_upgrade23_name";
			case "Biscuit_2":
				return "shop_txt_upgrade11_name";
			case "Soda_2":
				return "shop_txt_upgrade12_name";
			case "IceCream_2":
				return "shop_txt_upgrade13_name";
			case "IceCreamTopping1_2":
				return "shop_txt_upgrade14_name";
			case "IceCreamTopping2_2":
				return "shop_txt_upgrade15_name";
			// Inventory capacity ids start at level 3, so a next level of 2 is not listed.
			case "InventoryCapacity_3":
				return "shop_txt_upgrade29_name";
			case "InventoryCapacity_4":
				return "shop_txt_upgrade29_name";
			case "Firework_2":
				return "shop_txt_upgrade30_name";
			case "Firework_3":
				return "shop_txt_upgrade30_name";
			case "Wall_2":
				return "shop_txt_upgrade09_name";
			case "Furniture_2":
				return "shop_txt_upgrade08_name";
			case "Table1_2":
				return "shop_txt_upgrade03_name";
			case "Table2_2":
				return "shop_txt_upgrade04_name";
			case "Table3_2":
				return "shop_txt_upgrade05_name";
			case "Table4_2":
				return "shop_txt_upgrade06_name";
			case "Table5_2":
				return "shop_txt_upgrade07_name";
			case "ClientFloor_2":
				return "shop_txt_upgrade02_name";
			case "KitchenFloor_2":
				return "shop_txt_upgrade01_name";
			case "CakeOvenTrays_2":
				return "shop_txt_upgrade28_name";
			case "CakeOvenTrays_3":
				return "shop_txt_upgrade28_name";
			case "CakeOvenTrays_4":
				return "shop_txt_upgrade28_name";
			default:
				break;
		}

		// Combinations not listed, such as a level past the last one listed, return an empty id.
		return string.Empty;
	}

	private string GetIdUpgradeDesc(string input)
	{
		// Description ids are grouped by upgrade kind and level, so several keys share one
		// description and the per-key value comes from GetValueForSkillMeter through the {0}
		// placeholder.
		switch (input)
		{
			// Oven descriptions change by level: level 2 and level 3 have their own ids.
			case "CakeOven1_2":
				return "shop_txt_upgrade01_value02_desc";
			case "CakeOven1_3":
				return "shop_txt_upgrade01_value03_desc";
			case "CakeOven2_2":
				return "shop_txt_upgrade01_value02_desc";
			case "CakeOven2_3":
				return "shop_txt_upgrade01_value03_desc";
			case "CakeOven3_2":
				return "shop_txt_upgrade01_value02_desc";
			case "CakeOven3_3":
				return "shop_txt_upgrade01_value03_desc";
			case "CakeOven4_2":
				return "shop_txt_upgrade01_value02_desc";
			case "CakeOven4_3":
				return "shop_txt_upgrade01_value03_desc";
			case "ShortcakeTopping1_2":
				return "shop_txt_upgrade02_value02_desc";
			case "ShortcakeTopping1_3":
				return "shop_txt_upgrade02_value03_desc";
			case "ShortcakeTopping2_2":
				return "shop_txt_upgrade02_value02_desc";
			case "ShortcakeTopping2_3":
				return "shop_txt_upgrade02_value03_desc";
			case "ShortcakeTopping3_2":
				return "shop_txt_upgrade02_value02_desc";
			case "ShortcakeTopping3_3":
				return "shop_txt_upgrade02_value03_desc";
			case "ShortcakeTopping4_2":
				return "shop_txt_upgrade02_value02_desc";
			case "ShortcakeTopping4_3":
				return "shop_txt_upgrade02_value03_desc";
			case "Decor1_2":
				return "shop_txt_upgrade03_value02_desc";
			case "Decor2_2":
				return "shop_txt_upgrade03_value02_desc";
			case "Decor3_2":
				return "shop_txt_upgrade03_value02_desc";
			case "Decor4_2":
				return "shop_txt_upgrade03_value02_desc";
			// Biscuit, Soda and IceCream each have their own id; the ice cream toppings reuse
			// IceCream's.
			case "Biscuit_2":
				return "shop_txt_upgrade04_value02_desc";
			case "Soda_2":
				return "shop_txt_upgrade05_value02_desc";
			case "IceCream_2":
				return "shop_txt_upgrade06_value02_desc";
			case "IceCreamTopping1_2":
				return "shop_txt_upgrade06_value02_desc";
			case "IceCreamTopping2_2":
				return "shop_txt_upgrade06_value02_desc";
			case "InventoryCapacity_3":
				return "shop_txt_upgrade08_value03_desc";
			case "InventoryCapacity_4":
				return "shop_txt_upgrade08_value04_desc";
			case "Firework_2":
				return "shop_txt_upgrade09_value02_desc";
			case "Firework_3":
				return "shop_txt_upgrade09_value03_desc";
			// Wall, furniture, tables and both floors share one description, matching the fixed 1
			// from GetValueForSkillMeter.
			case "Wall_2":
				return "shop_txt_upgrade07_value02_desc";
			case "Furniture_2":
				return "shop_txt_upgrade07_value02_desc";
			case "Table1_2":
				return "shop_txt_upgrade07_value02_desc";
			case "Table2_2":
				return "shop_txt_upgrade07_value02_desc";
			case "Table3_2":
				return "shop_txt_upgrade07_value02_desc";
			case "Table4_2":
				return "shop_txt_upgrade07_value02_desc";
			case "Table5_2":
				return "shop_txt_upgrade07_value02_desc";
			case "ClientFloor_2":
				return "shop_txt_upgrade07_value02_desc";
			case "KitchenFloor_2":
				return "shop_txt_upgrade07_value02_desc";
			// All tray levels share one description id.
			case "CakeOvenTrays_2":
				return "shop_txt_upgrade10_value02_desc";
			case "CakeOvenTrays_3":
				return "shop_txt_upgrade10_value02_desc";
			case "CakeOvenTrays_4":
				return "shop_txt_upgrade10_value02_desc";
			default:
				break;
		}

		// Listed ids exist only for the levels shown above; any other input gives an empty id.
		return string.Empty;
	}
}
