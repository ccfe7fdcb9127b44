/*
 * Counts how many times in a row the same action type is reported and sends the streak length to
 * the level task for that action.
 */
using UnityEngine;

public class ComboManager : LocalSingletonBehaviour<ComboManager>
{
    /// <summary>
    /// A streak starts at 1, so the first repeat posts 2. Example: GiveMenu three times posts 2,
    /// then 3; an Order after that resets to 1 and posts nothing.
    /// </summary>
    int countCombo = 1;

    ActionTypes lastAction=ActionTypes.None;

    public enum ActionTypes
    { 
        None,
        GiveMenu,
        Order,
        GetPay
    }

    
    public void DoAction(ActionTypes type, BaseClientObject client)
    {
        if (lastAction!=type)
        {
            countCombo = 1;
            lastAction = type;
        }
        else
        {
            countCombo++;
            HandlerComboQuest();
        }

    }

    void HandlerComboQuest()
    {
       switch (lastAction)
        {
            case ActionTypes.None:
                break;
            case ActionTypes.GiveMenu:
                LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("GiveMenuTask", countCombo);
                break;
            case ActionTypes.Order:
                LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("GiveOrderTask", countCombo);
                break;
            case ActionTypes.GetPay:
                LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("TakeMoneyTask", countCombo);
                break;
            default:
                break;
        }

    }

}
