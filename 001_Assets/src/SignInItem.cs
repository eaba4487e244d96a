/*
 * Drives one entry of the sign-in list for a DailyReward. ResetItem copies the reward's icon, coin
 * amount, text and name into the widgets. RefreshRewardState then sets the background, state text
 * and gain marker from the reward's state (0 unavailable, 1 claimable, 2 claimed), and updates
 * BenefitModule's LogIned flag for login rewards. A click reaches Send, which calls the handler
 * named by FunctionName on this GameObject through SendMessage. Each handler either shows
 * SignInView's message box for the reward or opens another UI block.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.GiftBagModule;
using Assets.GameLogic.GameModules.SevenDaysGiftModule;
using Assets.GameLogic.GameModules.ActivityModule;

public class SignInItem : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every item; it is set when a reward whose FunctionName is
    /// OnAGSalary is sent.
    /// </summary>
    public static bool bagAll = false;
    public UISprite Icon;
    public UISprite Bg;
    public UILabel Conent;
    public UILabel State;
    public UILabel nameLabel;
    public UILabel Coin;

    public GameObject Gain;

    DailyReward reward;
    public DailyReward Reward
    {
        get { return reward; }
        set { reward = value; }
    }

    /// <summary>
    /// Whether the gain marker may be shown in state 1; it is false when the reward gives no coins.
    /// </summary>
    bool _isShow = true;

    public void ResetItem(DailyReward reward)
    {
        if (reward != null)
        {
            Reward = reward;
        }
        else
        {
            // A null reward leaves the previous Reward and the widgets unchanged.
            SetNuUll();
            return;
        }

        Icon.spriteName = reward.icon;
        Coin.text = DRAVEVANHelper.ShortenNumberString((uint)reward.CoinGain);

        Conent.text = Reward.msg;
        nameLabel.text = Reward.name;
        if (reward.CoinGain <= 0)
        {
            _isShow = false;
        }
        else
        {
            _isShow = true;
        }

        RefreshRewardState();

    }

    public void RefreshRewardState()
    {
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        // Reads Reward, so ResetItem must already have run with a non-null reward.
        switch (Reward.state)
        {
            case 0:
                Bg.spriteName = "tactics_itemdisable";
                State.text = Localization.GetString("signin_stateno");
                Gain.SetActiveRecursively(false);

                break;
            case 1:
                Bg.spriteName = "tactics_itemNormal";
                collider.enabled = true;

                if (Reward.Type == BenefitModule.RewardType.LogIn)
                {
                    // A claimable login reward means today's login has not been claimed yet; state
                    // 2 below sets the flag back to true.
                    BenefitModule.Instance.LogIned = false;
                }

                if (Reward.Type == BenefitModule.RewardType.Gift)
                {
                    int count = GiftBagModule.Instance.GiftList.Count;
                    State.text = string.Format(Localization.GetString("signin_statecount"), count);
                }
                else if (Reward.Type == BenefitModule.RewardType.InviteGift)
                {
                    State.text = Localization.GetString("invitegift_title1");
                }
                else if (Reward.Type == BenefitModule.RewardType.SevenDaysGift)
                {
                    int day = SevenDaysGiftManager.Instance.Day;
                    State.text = string.Format(Localization.GetString("sevendays_gift_signin_title"), day);
                }
                else
                {
                    State.text = Localization.GetString("signin_stateok");
                }

                Gain.SetActiveRecursively(_isShow);
                break;
            case 2:
                Bg.spriteName = "tactics_itemdisable";
                State.text = Localization.GetString("signin_stateed");

                if (Reward.Type == BenefitModule.RewardType.LogIn)
                {
                    collider.enabled = true;
                    BenefitModule.Instance.LogIned = true;
                }
                else
                    collider.enabled = true;

                Gain.SetActiveRecursively(false);
                break;
            default: break;
        }
    }

    public void SetNuUll()
    {

    }

    void OnClick()
    {
        // Clicks on unavailable rewards are ignored. Any other reward first becomes SignInView's
        // CurrentReward, so the message-box result knows which reward to claim.
        if (Reward.state == 0)
        {
            return;
        }

        if (SignInView.Instance != null)
        {
            SignInView.Instance.CurrentReward = Reward;
        }

        // Welfare rewards are sent whenever CurrentTimes is non-zero. Other types are sent when
        // claimable; login rewards are also sent when already claimed, which toggles the
        // login-reward panel.
        if (Reward.Type == BenefitModule.RewardType.Welfare)
        {
            if (Reward.CurrentTimes == 0)
            {
                UIMsgCenter.Notify(Localization.GetString("signin_notify"), false);
            }
            else
            {
                Send();
            }
        }
        else
        {
            if (Reward.state == 1)
            {
                Send();
            }
            else if (Reward.Type == BenefitModule.RewardType.LogIn)
            {
                Send();
            }
        }

    }

    void Send()
    {
        // The flag is set before the empty-name check.
        if (Reward.FunctionName == "OnAGSalary")
        {
            bagAll = true;
        }
        if (string.IsNullOrEmpty(Reward.FunctionName))
            return;

        // With no receiver set, this GameObject is used and stored on the reward, so later sends
        // reuse it.
        if (Reward.EevenReceiver == null)
            Reward.EevenReceiver = gameObject;
        gameObject.SendMessage(Reward.FunctionName, Reward.EevenReceiver, SendMessageOptions.DontRequireReceiver);
    }

    void OnSalary()
    {
        if (SignInView.Instance != null)
        {
            SignInView.Instance.Box.Show(Reward);
        }
    }

    void OnWelfare()
    {
        if (SignInView.Instance != null)
        {
            if (ActivityManager.Instance.isMinimized)
                SignInView.Instance.MiniMsgOpen = true;
            SignInView.Instance.Box.Show(Reward);
        }
    }

    void OnLogIn()
    {
        // Detaching SignInView.CloseUI stops a later minimized-close from calling it after
        // switching to another UI block.
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
            MainUI.Instance.MiniCloseUIEvent -= SignInView.Instance.CloseUI;
        MainUI.Instance.ToggleUIBlock("LogInRewardUI");
    }

    void OnRecharge()
    {
        if (SignInView.Instance != null)
        {
            SignInView.Instance.Box.Show(Reward);
        }
    }

    void OnSevenDaysGift()
    {
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
            MainUI.Instance.MiniCloseUIEvent -= SignInView.Instance.CloseUI;
        MainUI.Instance.ShowUIBlock("SevenDaysGiftUI", true);
    }

    public void OnGift()
    {
        int count = GiftBagModule.Instance.GiftList.Count;
        // The gift-bag panel opens only when there is at least one gift; otherwise a notice is
        // shown.
        if (count > 0)
        {
            if (!MainUI.Instance.IsMiniCloseUIEventNull())
                MainUI.Instance.MiniCloseUIEvent -= SignInView.Instance.CloseUI;
            MainUI.Instance.ToggleUIBlock("GiftBagUI");
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("signin_nogift"), false);
        }
    }

    public void OnInviteGift()
    {
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
            MainUI.Instance.MiniCloseUIEvent -= SignInView.Instance.CloseUI;
        MainUI.Instance.ToggleUIBlock("InviteFriendsUI");
    }

    public void OnAGSalary()
    {
        if (SignInView.Instance != null)
        {
            SignInView.Instance.Box.Show(Reward);
        }
    }
}
