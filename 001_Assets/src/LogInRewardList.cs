/*
 * Builds the login-reward list. It resizes its children to the number of non-null BenefitData
 * entries. It then gives each entry to its LogInRewardItem with a 1-based day number and a code: 0
 * for today, 1 for a later day and 2 for an earlier one, compared with BenefitModule's ToDay.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BenefitModule;
using System.Collections.Generic;

public class LogInRewardList : MonoBehaviour
{

    public GameObject LogInRewardItem;

    public void InitialList(List<BenefitData> list)
    {
        ResetRewardCount(list.FindAll(d => d != null).Count);

        // i counts only non-null entries, so the entries map onto consecutive children.
        int i = 0;
        foreach (BenefitData data in list)
        {
            if (data != null)
            {
                LogInRewardItem item = transform.GetChild(i).GetComponent<LogInRewardItem>();
                item.InitialItem();
                int index = i + 1;
                int today = BenefitModule.Instance.ToDay;
                if (index == BenefitModule.Instance.ToDay)
                {
                    item.ResetItem(data, index,0);
                }
                else if (index > BenefitModule.Instance.ToDay)
                {
                    item.ResetItem(data, index, 1);
                }
                else
                {
                    item.ResetItem(data, index, 2);
                }
                i++;
            }
        }
    }

    void ResetRewardCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, LogInRewardItem);
            // The position uses the count after the add: the first child sits at y 0, the second
            // at -71, and so on.
            obj.transform.localPosition = new Vector3(0f, -71 * (transform.childCount - 1), 0f);
        }

        while (count < transform.childCount)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            DestroyImmediate(obj);
        }
    }
}
