/*
 * One tavern card that animates through deal, flip and reveal. DealCard hides the card, then after
 * Index*0.1s shows its back and tweens it to the position it had at Awake; when that tween ends,
 * the card reports to TavernView. OpenCard squashes the card's width to 0 after a delay. The
 * tween-end callback then shows the front and expands it back. SetRewardNum runs before the
 * reveal: it fills the label, picks the icon and may create a highlight that the front displays.
 */
using UnityEngine;
using Assets.Core.Helper;
public class TarotCard : MonoBehaviour
{
    public int Index = 0;
    public TweenScale TweenScale;
    public TweenPosition TweenPosition;
    public UISprite Icon;
    public UILabel Label;
    public UISprite BG;

    private Vector3 _initialPos;
    private GameObject _hightLight;
	// Use this for initialization
	void Awake ()
    {
        // The editor-placed position is the target every deal tween returns to.
        _initialPos = transform.localPosition;	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnClick()
    {
        Debug.Log("Card Click.");
        TavernView.Instance.OpenCard(Index);
    }

    public void DealCard()
    {
        gameObject.SetActiveRecursively(false);
        // Staggers the deal, so card 0 starts at once and card 3 starts after 0.3s.
        Invoke("DoDeal", Index * 0.1f);
    }

    public void SetRewardNum(uint num, int openRate)
    {
        Label.text = num.ToString();

        // A highlight is created when num / openRate is at least 500, e.g. 5000 at rate 10. It
        // stays hidden until ShowCardFront.
        if(num / openRate >= 500)
        {
            _hightLight = NGUITools.AddChild(Icon.transform.parent.gameObject, ResourceMgr.Load("Prefabs/Effect/UI/taluopai_001") as GameObject);
            DRAVEVANHelper.SetLayerRecursively(_hightLight, gameObject.layer);
            _hightLight.transform.localPosition = new Vector3(0f, -20f, -10f);//UI层次相对大一点

            _hightLight.SetActiveRecursively(false);
        }
        int i = 0;
        // The icon tier is the amount divided by TavernView's OpenRate, then by 4, capped at 3. An
        // amount of 10 at rate 1 gives callup_2, and 40 gives callup_3.
        num = (uint)(num / TavernView.Instance.OpenRate);
        i = (int)(num / 4u);
        if (i > 3) i = 3;
        Icon.spriteName = "callup_" + i;
    }

    void DoDeal()
    {
        ShowCardBack();
        // Tween scale
        TweenScale.from.x = 0.1f;
        TweenScale.from.y = 0.1f;
        TweenScale.to.x = 1f;
        TweenScale.to.y = 1f;

        TweenScale.Reset();
        TweenScale.Play(true);

        // Tween position
        TweenPosition.to = _initialPos;
        TweenPosition.Reset();
        TweenPosition.Play(true);
    }

    void ShowCardBack()
    {
        gameObject.SetActiveRecursively(true);
        BG.spriteName = "tavern_card_back";
        Icon.enabled = false;
        Label.enabled = false;
        GetComponent<BoxCollider>().enabled = true;

        // A highlight left over from the previous round is destroyed so it cannot show on the next
        // reveal.
        if (_hightLight)
        {
            Destroy(_hightLight);
            _hightLight = null;
        }
    }

    void ShowCardFront()
    {
        gameObject.SetActiveRecursively(true);
        BG.spriteName = "tavern_card_front";
        Icon.enabled = true;
        Label.enabled = true;
        GetComponent<BoxCollider>().enabled = false;

        if (_hightLight)
        {
            _hightLight.SetActiveRecursively(true);
            UIMsgCenter.Notify(Localization.GetString("tavern_lucky"), false);
        }
    }

    public void OpenCard(float delay)
    {
        Invoke("DoOpen", delay);
        // The collider goes off at once, so the card can't be clicked again during the delay.
        GetComponent<BoxCollider>().enabled = false;
    }

    void DoOpen()
    {
        TweenScale.from.x = 1f;
        TweenScale.from.y = 1f;
        TweenScale.to.x = 0f;
        TweenScale.to.y = 1f;

        TweenScale.Reset();
        TweenScale.Play(true);
    }

    void OnTweenScaleOver()
    {
        // to.x below 0.5 marks the end of the squash half. The expand half and the deal tween both
        // end with to.x 1, so they pass through with no further action.
        if (TweenScale.to.x < 0.5f)
        {
            ShowCardFront();
            TweenScale.from.x = 0f;
            TweenScale.from.y = 1f;
            TweenScale.to.x = 1f;
            TweenScale.to.y = 1f;

            TweenScale.Reset();
            TweenScale.Play(true);
        }
    }

    void OnTweenPosOver()
    {
        TavernView.Instance.OnCardDealOver(Index);
    }
}
