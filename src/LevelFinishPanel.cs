/*
 * Fills the end-of-level panel with the money earned and the result of up to two level tasks,
 * reading both from scene-level singletons, and passes the continue and restart buttons on to
 * LevelLoopManager. Init is the only place the labels are written, so it must run before the panel
 * is shown.
 */
using RENDATIA;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelFinishPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI earnedMoneyText;

    [SerializeField] private Color completeTaskColor;
    [SerializeField] private Color failedTaskColor;
    [SerializeField] private Sprite completeTaskIcon;
    [SerializeField] private Sprite failedTaskIcon;

    [SerializeField] private TextMeshProUGUI taskTitleText;
    [SerializeField] private TextMeshProUGUI task1Text;
    [SerializeField] private TextMeshProUGUI task2Text;

    [SerializeField] private Image task1Icon;
    [SerializeField] private Image task2Icon;


    public void Init()
    {
        // Earned money is printed with a trailing dollar sign, so 250 becomes "250$".
        earnedMoneyText.text = string.Format("{0}$", LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney.ToString());
        // Every task element starts hidden, so a reused panel never keeps rows from an earlier
        // level; only rows for tasks that exist are switched back on below.
        taskTitleText.enabled = false;
        task1Icon.enabled = false;
        task2Icon.enabled = false;
        task1Text.enabled = false;
        task2Text.enabled = false;

        List<BaseTask> tasks = LocalSingletonBehaviour<LevelTasksManager>.I.Tasks;
        if (tasks.Count > 0)
        {
            taskTitleText.enabled = true;
            // A task counts as completed only when it is unlocked and not failed; a task that is
            // still locked when the level ends gets the failed icon and colour, the same as a
            // failed one.
            if (tasks[0].Unlocked && tasks[0].Failed == false)
            {
                task1Icon.enabled = true;
                task1Icon.sprite = completeTaskIcon;
                task1Text.color = completeTaskColor;
            }
            else
            {
                task1Icon.enabled = true;
                task1Icon.sprite = failedTaskIcon;
                task1Text.color = failedTaskColor;
            }
            task1Text.enabled = true;
            task1Text.text = tasks[0].GetDescription();

            // Only the first two tasks have rows, so any later tasks in the list are not shown.
            if (tasks.Count > 1)
            {
                if (tasks[1].Unlocked && tasks[1].Failed == false)
                {
                    task2Icon.enabled = true;
                    task2Icon.sprite = completeTaskIcon;
                    task2Text.color = completeTaskColor;
                }
                else
                {
                    task2Icon.enabled = true;
                    task2Icon.sprite = failedTaskIcon;
                    task2Text.color = failedTaskColor;
                }

                task2Text.enabled = true;
                task2Text.text = tasks[1].GetDescription();
            }
        }
    }


    public void Continue()
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.Continue();
    }

    public void Restart()
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.Restart();
    }
}
