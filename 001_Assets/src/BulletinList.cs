/*
 * Fills the bulletin list by growing or shrinking its child rows to match the data. It loads each
 * row and keeps one row selected at a time.
 */
using System;
using CProto;
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.BulletinMod;
using System.Collections.Generic;

public class BulletinList : MonoBehaviour {

    public GameObject BulletinItem;

    public void InitialList(List<STBulletinList> nameList)
    {
        // Rows are matched by child order, so child i shows nameList[i]. The first row is selected
        // at once, which starts loading its page. An empty list removes every row and selects
        // nothing.
        ResetListCount(nameList.Count);
        int i = 0;
        foreach (STBulletinList name in nameList)
        {
            Transform childTrans = transform.GetChild(i);
            BulletinItem obj = childTrans.GetComponent<BulletinItem>();
            obj.ResetItem(name);
            if (i == 0)
            {
                OnClickItem(childTrans);
            }
            i++;
        }

    }

    /// <summary>
    /// Selects the given row and deselects every other child that has a BulletinItem.
    /// </summary>
    public void OnClickItem(Transform itemTrans)
    {
        foreach (Transform childTrans in transform)
        {
            bool flag = false;
            if (childTrans == itemTrans)
            {
                flag = true;
            }
            BulletinItem item = childTrans.gameObject.GetComponent<BulletinItem>();
            if (item != null)
            {
                item.SetSelected(flag);
            }
        }
    }

    private void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, this.BulletinItem);
            // New rows stack downward 57 units apart from y=130, so the first row sits at 130, the
            // second at 73 and the third at 16.
            obj.transform.localPosition = new Vector3(0, 130 - 57 * (transform.childCount - 1), -10f);
        }

        while (count < transform.childCount)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            // DestroyImmediate lowers childCount at once; a deferred Destroy would leave the count
            // unchanged and this loop would not end.
            DestroyImmediate(obj);
        }
    }
}
