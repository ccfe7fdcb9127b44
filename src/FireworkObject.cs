/*
 * Runs a firework station whose charge refills over time and fires only when full. Init waits for
 * level start, reads the cooldown from the upgrade config as MaxValue and starts full. Worker then
 * adds elapsed seconds while below the maximum. Process launches the effect and resets the charge.
 * After the particle lifetime, WaitForAliveFirework reports the task, the client reaction, a sound
 * and an achievement. Every Value change is mirrored to a HUD bar found through the upgradeable
 * object's utility objects.
 */
using System.Collections;
using UnityEngine;

public class FireworkObject : BaseObject
{

	#region Preferences

	[SerializeField]
	private ParticleSystem readyParticles;

	[SerializeField]
	private GameObject fireworkEffectPrefab;

	private GameObject fireworkEffect;

	public float MaxValue;

	private float value;

	private FireworkHudBar fireworkHudBar;

	private bool alreadyFilled;

	#endregion Preferences

	#region Properties

	/// <summary>
	/// Created on first use at the station's position, under the station's parent, turned 90° on x
	/// at unit scale. Later reads reuse that instance.
	/// </summary>
	private ParticleSystem FireworkEffect
	{
		get
		{
			if (fireworkEffect == null)
			{
				fireworkEffect = Instantiate(fireworkEffectPrefab, transform.position, Quaternion.Euler(Vector3.zero));
				fireworkEffect.transform.SetParent(transform.parent, true);
				fireworkEffect.transform.eulerAngles = new Vector3(90, 0, 0);
				fireworkEffect.transform.localScale = new Vector3(1, 1, 1);
			}

			return fireworkEffect.GetComponent<ParticleSystem>();
		}

		set
		{
			fireworkEffect = value.gameObject;
		}
	}

	private FireworkHudBar FireworkHudBar
	{
		get
		{
			// Only looked up in game scenes; elsewhere, or when the utility object is absent, this
			// stays null.
			if (fireworkHudBar == null &&
				GlobalSingletonBehaviour<TransitionManager>.I.IsGame() &&
				BaseUpgradeableObject != null &&
				BaseUpgradeableObject.GetUtilityObject("fireworkHudBar") != null &&
				BaseUpgradeableObject.GetUtilityObject("fireworkHudBar").GetComponent<FireworkHudBar>() != null)
			{
				fireworkHudBar = BaseUpgradeableObject.GetUtilityObject("fireworkHudBar").GetComponent<FireworkHudBar>();
			}

			return fireworkHudBar;
		}
	}

	public float Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = Mathf.Clamp(value, 0, MaxValue);

			// alreadyFilled makes the ready sound play once per fill. Any drop below the maximum
			// re-arms it.
			if (this.value >= MaxValue)
			{
				if (!alreadyFilled)
				{
					Cyvatix.Audio.AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework_ready"),
						Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
					alreadyFilled = true;
				}
			}
			else
			{
				alreadyFilled = false;
			}

			FireworkHudBar.Value = this.value;
			readyParticles.gameObject.SetActive(value >= MaxValue);
		}
	}

	#endregion Properties

	#region UnityMethods

	protected void Awake()
	{
		base.Awake();
		// In the shop the station neither charges nor listens for FillFireworksFull.
		if (GlobalSingletonBehaviour<TransitionManager>.I.IsShop())
		{
			return;
		}

		StartCoroutine(Init());
		NotificationCenter.DefaultCenter().AddObserver(this, "FillFireworksFull");
	}

	#endregion UnityMethods

	#region PublicMethods

	private IEnumerator Init()
	{
		while (!LocalSingletonBehaviour<LevelStarterManager>.I.AllDone)
		{
			yield return null;
		}

		FireworkHudBar.gameObject.SetActive(true);

		// The config key embeds the current Firework upgrade level. The cooldown is converted to
		// an integer and used as seconds, because Worker adds deltaTime per frame; a cooldown of
		// 30 refills from 0 in about 30 seconds.
		MaxValue = System.Convert.ToInt32(
			GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(
				string.Format("Firework_{0}", LocalSingletonBehaviour<UpgradesManager>.I.GetUpgrade("Firework")), "Cooldown"));

		Value = MaxValue;

		FireworkHudBar.Init(MaxValue, Value);

		StartCoroutine(Worker());
	}

	public override IEnumerator Process()
	{
		if (Value >= MaxValue)
		{
			FireworkEffect.Play();
			StartCoroutine(WaitForAliveFirework());
			// The reset to zero lets Worker start refilling at once; the payoff waits on a
			// separate coroutine.
			Value = 0;
		}

		yield return null;
	}

	#endregion

	#region PrivateMethods

	protected IEnumerator Worker()
	{
		while (true)
		{
			while (Value < MaxValue)
			{
				Value += Time.deltaTime;

				yield return null;
			}

			yield return null;
		}
	}

	private IEnumerator WaitForAliveFirework()
	{
		// Waits 10% past the particle start lifetime, so the rewards land after the visible burst.
		yield return new WaitForSeconds(FireworkEffect.main.startLifetime.constant * 1.1f);
		LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("FireworkTask", 1);
		LocalSingletonBehaviour<ClientManager>.I.FireworkEffect();
		// Random.Range with ints excludes the upper bound, so the sound key suffix is 1, 2 or 3.
		Cyvatix.Audio.AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework0" + Random.Range(1, 4)),
			Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("usefirework", 1, false, 1));
	}

	private void FillFireworksFull(Notification notification)
	{
		Value = MaxValue;
	}

	private void OnDestroy()
	{
		if (GlobalSingletonBehaviour<TransitionManager>.I.IsGame() && fireworkHudBar != null)
		{
			fireworkHudBar.gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		if (GlobalSingletonBehaviour<TransitionManager>.I.IsGame() && FireworkHudBar != null)
		{
			FireworkHudBar.gameObject.SetActive(false);
		}
	}

	#endregion PrivateMethods
}
