/*
 * One level button on the map. Init wires the button's click to the OnClick event and prints the
 * level number on its first child. SetUnlockType records the state MapManager computed and shows
 * it through interactivity and a sprite taken from MapManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UILevel : MonoBehaviour {
	
	#region Events
	/// <summary>
	/// Starting with an empty handler lets Click raise the event even when nothing has subscribed.
	/// </summary>
	public event Action<UILevel> OnClick = level => {};
	#endregion
	
	#region Enums
	public enum UnlockTypes {
		Disabled = 0,
		Enabled = 1,
		PassedGoal = 2,
		PassedGoalTasks = 3,
		PassedExpert = 4,
		PassedExpertTasks = 5
	}
	#endregion

	#region Fields
	public UnlockTypes UnlockType;
	public int NumberLevel = 0;
	#endregion

	#region Methods
	public void Init() {
		GetComponent<Button>().onClick.AddListener(Click);
		transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = NumberLevel.ToString();
	}

	/// <summary>
	/// Every state except Disabled leaves the button clickable. A value outside the enum only
	/// disables the button and keeps its current sprite.
	/// </summary>
	public void SetUnlockType(UnlockTypes type) {
		UnlockType = type;
		switch (type) {
			case UnlockTypes.Disabled:
				GetComponent<Button>().interactable = false;
				GetComponent<Image>().sprite = LocalSingletonBehaviour<MapManager>.I.LevelDisabledSprite;
				break;
			case UnlockTypes.Enabled:
				GetComponent<Button>().interactable = true;
				GetComponent<Image>().sprite = LocalSingletonBehaviour<MapManager>.I.LevelEnabledSprite;
				break;
			case UnlockTypes.PassedGoal:
				GetComponent<Button>().interactable = true;
				GetComponent<Image>().sprite = LocalSingletonBehaviour<MapManager>.I.LevelPassedGoalSprite;
				break;
			case UnlockTypes.PassedGoalTasks:
				GetComponent<Button>().interactable = true;
				GetComponent<Image>().sprite = LocalSingletonBehaviour<MapManager>.I.LevelPassedGoalTasksSprite;
				break;
			case UnlockTypes.PassedExpert:
				GetComponent<Button>().interactable = true;
				GetComponent<Image>().sprite = LocalSingletonBehaviour<MapManager>.I.LevelPassedExpertSprite;
				break;
			case UnlockTypes.PassedExpertTasks:
				GetComponent<Button>().interactable = true;
				GetComponent<Image>().sprite = LocalSingletonBehaviour<MapManager>.I.LevelPassedExpertTasksSprite;
				break;
			default:
				GetComponent<Button>().interactable = false;
				break;
		}
	}

	private void Click() {
		OnClick(this);
	}
	#endregion
}
