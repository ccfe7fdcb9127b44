/*
 * Draws a skill meter as two fill images slid horizontally, the main fill for the current value
 * and the demo fill for a second value, plus an icon picked by stat type. UpdateBar needs Start to
 * have stored the fills' starting y first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillMeterProgressBar : MonoBehaviour
{
	[SerializeField]
	private Image backProgressBarImage;
	[SerializeField]
	private Image mainProgressBarFillImage;
	[SerializeField]
	private Image demoProgressBarFillImage;
	[SerializeField]
	private Image iconType;
	[SerializeField]
	private Sprite amountIconSprite;
	[SerializeField]
	private Sprite costIconSprite;
	[SerializeField]
	private Sprite moodIconSprite;
	[SerializeField]
	private Sprite speedIconSprite;
	[SerializeField]
	private Sprite timeIconSprite;
	[SerializeField]
	private Sprite tipsIconSprite;

	private float startFillY;

	private void Start()
	{
		startFillY = mainProgressBarFillImage.rectTransform.localPosition.y;
	}

	public void UpdateBar(float value, float maxValue, float demoValue, SkillMeterData.Types type)
	{
		float mainFillX = 0f;
		float demoFillX = 0f;

		// The fill is shifted left by its unfilled share of its own width: 0 when full, -width
		// when empty. Example: width 200, value 3, max 4 gives 0.75·200 - 200 = -50.
		mainFillX = (value / maxValue) * (mainProgressBarFillImage.rectTransform.rect.width) - mainProgressBarFillImage.rectTransform.rect.width;
		demoFillX = (demoValue / maxValue) * (demoProgressBarFillImage.rectTransform.rect.width) - demoProgressBarFillImage.rectTransform.rect.width;

		 
		mainProgressBarFillImage.rectTransform.localPosition = new Vector2(mainFillX, startFillY);
		demoProgressBarFillImage.rectTransform.localPosition = new Vector2(demoFillX, startFillY);

		// A type without a matching case leaves the previous icon in place.
		switch (type)
		{
			case SkillMeterData.Types.Amount:
				iconType.sprite = amountIconSprite;
				break;
			case SkillMeterData.Types.Cost:
				iconType.sprite = costIconSprite;
				break;
			case SkillMeterData.Types.Mood:
				iconType.sprite = moodIconSprite;
				break;
			case SkillMeterData.Types.Speed:
				iconType.sprite = speedIconSprite;
				break;
			case SkillMeterData.Types.Time:
				iconType.sprite = timeIconSprite;
				break;
			case SkillMeterData.Types.Tips:
				iconType.sprite = tipsIconSprite;
				break;
		}
	}
}
