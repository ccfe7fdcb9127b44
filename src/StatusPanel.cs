/*
 * Keeps the in-level status display current: money with a piggy-bank fill gauge, the piaster
 * count, the current money target and up to two task lines. It keeps no game state of its own;
 * callers pass the goal, expert and money values, or the task list, on each update.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StatusPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI moneyText;
    [SerializeField] private TextMeshProUGUI piastersText;

    [SerializeField] private TextMeshProUGUI goalText;

    [SerializeField] private TextMeshProUGUI task1Text;
    [SerializeField] private TextMeshProUGUI task2Text;

    [SerializeField] private Image task1CompleteIcon;
    [SerializeField] private Image task2CompleteIcon;

    [SerializeField] private Color completeColor;
    [SerializeField] private Color failedColor;
    [SerializeField] private Color doingColor;


    //Pigs
    [SerializeField] private Image pigImage;
    [SerializeField] private Image backPigImage;
    [SerializeField] private Sprite pigFillSpriteGrey;
    [SerializeField] private Sprite pigFillSpriteGoal;
    [SerializeField] private Sprite pigFillSpriteExpert;
    [SerializeField] private Sprite pigFillSpriteExpertFull;



    public void UpdateGoal(int goal, int expert, int money)
    {
        // Once money reaches the goal, the label shows the expert target instead; the colour tags
        // are passed as format arguments around the number.
        if (money >= goal)
        {
            goalText.text = string.Format(LocalizationManager.GetLocalizedString("game_txt3"), "<color=#63190a>", expert, "</color>");
        }
        else
        {
            goalText.text = string.Format(LocalizationManager.GetLocalizedString("game_txt2"), "<color=#63190a>", goal, "</color>"); ;
        }
    }

    public void UpdateMoney(int goal, int expert, int money)
    {
        // The gauge has three bands. For example, with goal 100 and expert 200: money 40 fills 0.4
        // of the goal sprite over grey; money 150 puts the goal sprite behind and fills 150/200 =
        // 0.75 of the expert sprite; money of 200 or more shows the full expert sprite at fill 1.
        if (money < goal)
        {
            backPigImage.sprite = pigFillSpriteGrey;
            pigImage.sprite = pigFillSpriteGoal;
            pigImage.fillAmount = (float)money / (float)goal;
        }
        else if (money >= goal && money < expert)
        {
            backPigImage.sprite = pigFillSpriteGoal;
            pigImage.sprite = pigFillSpriteExpert;
            pigImage.fillAmount = (float)money / (float)expert;
        }
        else
        {
            backPigImage.sprite = pigFillSpriteExpert;
            pigImage.sprite = pigFillSpriteExpertFull;
            pigImage.fillAmount = 1;
        }

        moneyText.text = string.Format("{0}$", money);
    }

    public void UpdatePiasters(int piasters)
    {
        piastersText.text = string.Format("{0}", piasters);
    }

    public void UpdateTasks(List<BaseTask> tasks)
    {
        // Rows are hidden first, so a shorter task list leaves no stale line.
        task1Text.enabled = false;
        task2Text.enabled = false;
        task1CompleteIcon.enabled = false;
        task2CompleteIcon.enabled = false;

        if (tasks.Count > 0)
        {
            // Failed is checked first, so a task that is both unlocked and failed gets the failed
            // colour. The tick icon appears only for a task that is unlocked and not failed, and
            // the remaining case uses the in-progress colour.
            if(tasks[0].Failed == true)
            {
                task1Text.color = failedColor;
            }
            else if (tasks[0].Unlocked == true && tasks[0].Failed == false)
            {
                task1Text.color = completeColor;
                task1CompleteIcon.enabled = true;
            }
            else if(tasks[0].Unlocked == false && tasks[0].Failed == false)
            {
                task1Text.color = doingColor;
            }

            task1Text.enabled = true;
            task1Text.text = tasks[0].GetDescription();
            // There are only two task rows, so later tasks are ignored.
            if (tasks.Count > 1)
            {
                if (tasks[1].Failed == true)
                {
                    task2Text.color = failedColor;
                }
                else if (tasks[1].Unlocked == true && tasks[1].Failed == false)
                {
                    task2Text.color = completeColor;
                    task2CompleteIcon.enabled = true;
                }
                else if (tasks[1].Unlocked == false && tasks[1].Failed == false)
                {
                    task2Text.color = doingColor;
                }

                task2Text.enabled = true;
                task2Text.text = tasks[1].GetDescription();
            }
        }
    }
}
