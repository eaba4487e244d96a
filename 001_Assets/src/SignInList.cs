/*
 * Builds the sign-in reward list. It sizes its children to the list length and passes each
 * non-null DailyReward to its SignInItem. While the teaching flow is on the salary or welfare
 * step, it points the prompt at the matching item or at the close button. Items are laid out in
 * two columns, and the draggable panel is reset after each resize.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BenefitModule;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.ActivityModule;

public class SignInList : MonoBehaviour {

    public GameObject SignInItem;
    public GameObject UIClose;
    public GameObject BtnClose;

	public void InitialList(List<DailyReward> list)
    {
        // Sized by the full count, null entries included, while children are filled only in the
        // order of the non-null entries.
        ResetRewardCount(list.Count);

        int i = 0;
        foreach (DailyReward reward in list)
        {
            if (reward != null)
            {
                SignInItem item = transform.GetChild(i).GetComponent<SignInItem>();
                item.ResetItem(reward);

                TeachingManager tm = TeachingManager.Instance;
                if (tm.Prompt == PromptType._salary || tm.Prompt == PromptType._welfare)
                {
                    GameObject obj = item.gameObject;
                    ShowTeaching(reward, obj);
                }
                i++;
            }
        }
    }

    void ShowTeaching(DailyReward reward,GameObject objt)
    {
        TeachingManager manager = TeachingManager.Instance;
        switch (reward.Type)
        {
            case BenefitModule.RewardType.Salary:
                // The salary prompt points at the salary item until that reward is claimed (state
                // 2).
                if (reward.state != 2 && manager.Prompt == PromptType._salary)
                {
                    manager.showHorizonPrompt(objt,350,showMode._left); 
                    manager.setHorizonText(Localization.GetString("teach_signin_salary"));
                }
                break;
            case BenefitModule.RewardType.Welfare:
                if (manager.Prompt == PromptType._welfare)
                {
                    int welfare = VIPManager.Instance.CurrentVipInfo.BasData.welfareTimes;
                    // While the welfare count still equals the VIP level's welfareTimes, the
                    // prompt points at the welfare item; otherwise it moves to the close button.
                    if (reward.CurrentTimes == welfare)
                    {
                        manager.showHorizonPrompt(objt, 350, showMode._left);
                        manager.setHorizonText(Localization.GetString("teach_signin_welfare"));
                    }
                    else
                    {
                        manager.showHorizonPrompt(BtnClose, 150, showMode._left);
                        manager.setHorizonText(Localization.GetString("teach_close"));
                    }
                }
                break;
            default: break;
        }
    }

    void ResetRewardCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, SignInItem);
            // Positions use the count after the add. Children 1 and 2 go to y 180, at x -118 and x
            // 333; children 3 and 4 go to y 0. Each further pair sits 180 lower.
            if (transform.childCount % 2 != 0)
                obj.transform.localPosition = new Vector3(-118f, -180f * (transform.childCount / 2 - 1), 0f);
            else
                obj.transform.localPosition = new Vector3(333f, -180f * (transform.childCount / 2 - 2), 0f);
            
        }

        while (count < transform.childCount)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            DestroyImmediate(obj);
        }

        UIDraggablePanel draggablepanel = GetComponent<UIDraggablePanel>();
        // Resets the draggable panel's position after the children change.
        draggablepanel.ResetPosition();
    }
}
