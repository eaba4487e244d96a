/*
 * One selectable row of the bulletin list. It holds a bulletin's name and relative URL and changes
 * its sprite when selected. On selection it hands BulletinView a full detail URL to load. Presses
 * go to the parent BulletinList, which decides the selection. Each frame the row enables its
 * collider only while its position lies inside the parent panel's clip rectangle, so rows scrolled
 * out of view take no input.
 */
using System;
using CProto;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.BulletinMod;

public class BulletinItem : MonoBehaviour
{
    public UILabel Name;

    string strUrl;
    Vector3 vhalfsize;
    UIPanel uipanel;
    BoxCollider boxCollider;
    public UISlicedSprite sprite;
	// Use this for initialization
	void Start () 
    {
        //记录尺寸的一半
        boxCollider = gameObject.collider as BoxCollider;
		vhalfsize = boxCollider.size / 2;	
        // The parent must carry a UIPanel, because Update reads its clipRange every frame.
        uipanel = transform.parent.gameObject.GetComponent<UIPanel>();
	}

    public void ResetItem(STBulletinList elem) 
    {
        Name.text = elem.bulletinName;
        strUrl = elem.bulletinUrl;
    }

    public void SetSelected(bool bSelected)
    {
        if (bSelected)
        {
            sprite.spriteName = "tactics_itemHL";
            // The detail URL is the configured base plus this row's relative URL. When the
            // bulletin module exists, "?p=" and its random number are appended, e.g. base +
            // "a.html?p=123".
            string sTempUrl = UrlMgr.Instance.strBulletinDetailUrl + strUrl;
            if (Module<BulletinModule>.Instance != null)
            {
                string nRandom = Module<BulletinModule>.Instance.RandomNumber;
                sTempUrl = sTempUrl + "?p=" + nRandom;
            }
            
            BulletinView._Inst.SetWebUrl(sTempUrl);
            Debug.Log("BulletinItem LoadUrl:" + sTempUrl);

            if (BulletinView._Inst != null)
            {
                BulletinView._Inst.SetWaitForDownload(true);
            }
        }
        else
        {
            sprite.spriteName = "tactics_itemNormal";
        }
    }

    void OnPress(bool pressed)
    {
        BulletinList bulletinList = transform.parent.gameObject.GetComponent<BulletinList>();
        if (bulletinList != null && pressed)
        {
            bulletinList.OnClickItem(transform);
        }
    }

    //只有当BulletinItem在BulletinList的可视范围内时 才响应事件
    void Update() 
    {
        // clipRange holds the centre in x,y and the size in z,w. A centre of (0,0) with size
        // 400x300 gives a rect from (-200,-150) to (200,150).
        Vector2 vsize = new Vector2(uipanel.clipRange.z, uipanel.clipRange.w);
        Vector2 vOriginPos;
        vOriginPos.x = uipanel.clipRange.x - vsize.x / 2;
        vOriginPos.y = uipanel.clipRange.y - vsize.y / 2;

        Rect rect = new Rect(vOriginPos.x, vOriginPos.y, vsize.x, vsize.y);

        // Only the row's pivot is tested, so a row that is partly visible responds only when its
        // pivot is inside.
        if (rect.Contains(new Vector2(transform.localPosition.x, transform.localPosition.y)))
        {
            boxCollider.enabled = true;
        }
        else
        {
            boxCollider.enabled = false;
        }
    }
}
