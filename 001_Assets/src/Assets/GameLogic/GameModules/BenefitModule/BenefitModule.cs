/*
 * Requests daily benefits from the server and turns its replies into sign-in list entries. An info
 * reply rebuilds the reward list, records the welfare uses left and notifies list listeners. It
 * then opens the welfare box if OpenWelfareBox asked for it and the sign-in view exists. A
 * successful claim or login reply sends a new info request, so the list is refreshed after each
 * change. A detail reply stores the current day and hands the login reward table, sorted by key,
 * to its listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.BenefitModule
{
    /// <summary>
    /// The daily benefits. Welfare is open while the welfare reward has uses left today; the welfare
    /// box is offered on the sign-in screen.
    /// </summary>
    public class BenefitModule
    {
        /// <summary>
        /// Values match the type byte the server sends. Each name also builds a reward's icon,
        /// localization keys and handler name.
        /// </summary>
        public enum RewardType
        {
            Salary = 1,
            LogIn = 2,
            Welfare = 3,
            Recharge = 4,
            AGSalary = 5,
            SevenDaysGift = 6,
            Gift = 7,
            InviteGift = 8
        }

        public delegate void RefreshRewardList(List<DailyReward> list);
        public delegate void RefreshLogIn(List<BenefitData> list);
        public delegate void RefreshResult();

        public event RefreshRewardList refreshRewardListEventHandler;
        public event RefreshLogIn refreshLogInEventHandler;
        public event RefreshResult refreResultEventHandler;

        /// <summary>
        /// Set only when an info reply contains a Welfare entry; otherwise it keeps its previous
        /// value.
        /// </summary>
        private int _welfareTimes;
        private bool _openWelfareBox;
        private List<DailyReward> _rewards = new List<DailyReward>();
        /// <summary>
        /// Loaded once in the constructor and sorted again on every detail reply.
        /// </summary>
        private DataManager<BenefitData> _loginData = new DataManager<BenefitData>();

        public static BenefitModule Instance
        {
            get { return Module<BenefitModule>.Instance; }
        }

        public bool LogIned { get; set; }

        public bool LoginHasShown { get; set; }

        public int ToDay { get; private set; }

        private BenefitModule()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BENEFIT_INFO, OnBenefitInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BENEFIT_GET, OnBenefitGet);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BENEFIT_LOGIN, OnBenefitLogin);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BENEFIT_DETAIL, OnBenefitDetail);
            _loginData.Load("Data/BenefitData");
        }

        public bool CheckWelfareOpen()
        {
            return _welfareTimes > 0;
        }

        /// <summary>
        /// Only sets a flag and shows the sign-in block. The box opens in CheckAndOpenWelfareBox,
        /// which runs after every info reply, once the welfare entry and SignInView.Instance both
        /// exist.
        /// </summary>
        public void OpenWelfareBox()
        {
            _openWelfareBox = true;
            MainUI.Instance.ShowUIBlock("SignIn");
        }

        public void CheckAndOpenWelfareBox()
        {
            DailyReward welfare = _rewards.Find(r => r.Type == RewardType.Welfare);
            if (_openWelfareBox && welfare != null && SignInView.Instance != null)
            {
                // Cleared before showing, so one request opens the box once rather than on every
                // later info reply.
                _openWelfareBox = false;
                SignInView.Instance.CurrentReward = welfare;
                SignInView.Instance.Box.Show(welfare);
            }
        }

        public void BenefitGet()
        {
            CMD_BENEFIT_GETCS msg = new CMD_BENEFIT_GETCS();
            // Claims whichever reward the sign-in view holds as current, so CurrentReward must be
            // set first, as CheckAndOpenWelfareBox does for welfare.
            msg.m_cType = (byte)SignInView.Instance.CurrentReward.Type;
            Send(msg, CmdID.NTF_BENEFIT_GET);
        }

        public void BenefitInfo()
        {
            Send(new CMD_BENEFIT_INFOCS(), CmdID.NTF_BENEFIT_INFO);
        }

        public void BenefitLogin()
        {
            Send(new CMD_BENEFIT_LOGINCS(), CmdID.NTF_BENEFIT_LOGIN);
        }

        public void BenefitDetail()
        {
            Send(new CMD_BENEFIT_DETAILCS(), CmdID.NTF_BENEFIT_DETAIL);
        }

        public void BuySP(uint count)
        {
            CMD_BENEFIT_BUYSPCS msg = new CMD_BENEFIT_BUYSPCS();
            msg.m_dwCount = count;
            Send(msg, CmdID.NTF_BENEFIT_BUYSP);
        }

        public void FireRefreshListEvent()
        {
            if (refreshRewardListEventHandler != null)
            {
                refreshRewardListEventHandler(_rewards);
            }
        }

        /// <summary>
        /// Every outgoing benefit message gets its command ID here before sending.
        /// </summary>
        private void Send(ProtocolHead msg, CmdID cmd)
        {
            msg.Cmd = (UInt16)cmd;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnBenefitInfo(ref byte[] data, int msgLen)
        {
            CMD_BENEFIT_INFOSC info = new CMD_BENEFIT_INFOSC();
            info.Decode(ref data, 0, msgLen);
            // Cleared so the list holds exactly the entries of the latest reply; DailyReward
            // objects handed out earlier are not updated.
            _rewards.Clear();
            foreach (BenefitAward award in info.m_stAward)
            {
                RewardType type = (RewardType)award.m_cType;
                // For example, type byte 3 gives Welfare, key "welfare", icon "signin_welfare" and
                // FunctionName "OnWelfare". A byte with no enum name, such as 9, gives the key
                // "9".
                string key = type.ToString().ToLower();
                DailyReward reward = new DailyReward();
                reward.Type = type;
                reward.state = award.m_cState;
                reward.CoinGain = (int)award.m_dwCoin;
                reward.CurrentTimes = (int)award.m_dwTimes;
                reward.ConsumeGold = award.m_dwGold;
                reward.icon = "signin_" + key;
                reward.name = Localization.GetString("signin_name_" + key);
                // The localized format takes the gold cost as {0} and the coin gain as {1}.
                reward.msg = string.Format(Localization.GetString("signin_msg_" + key), award.m_dwGold, award.m_dwCoin);
                reward.FunctionName = "On" + type;
                _rewards.Add(reward);
                if (type == RewardType.Welfare)
                {
                    _welfareTimes = reward.CurrentTimes;
                }
            }
            // List listeners update before the welfare box check runs.
            FireRefreshListEvent();
            CheckAndOpenWelfareBox();
        }

        private void OnBenefitGet(ref byte[] data, int msgLen)
        {
            CMD_BENEFIT_GETSC result = new CMD_BENEFIT_GETSC();
            result.Decode(ref data, 0, msgLen);
            // A failed claim sends nothing further and raises no event.
            if (result.m_cResult == (byte)CONSTANT.RESPONSE_SUCCESS)
            {
                BenefitInfo();
            }
        }

        private void OnBenefitLogin(ref byte[] data, int msgLen)
        {
            CMD_BENEFIT_LOGINSC result = new CMD_BENEFIT_LOGINSC();
            result.Decode(ref data, 0, msgLen);
            if (result.m_cResult == (byte)CONSTANT.RESPONSE_SUCCESS)
            {
                // LogIned is set and the result event raised before the new info request goes out.
                LogIned = true;
                if (refreResultEventHandler != null)
                {
                    refreResultEventHandler();
                }
                BenefitInfo();
            }
        }

        private void OnBenefitDetail(ref byte[] data, int msgLen)
        {
            CMD_BENEFIT_DETAILSC detail = new CMD_BENEFIT_DETAILSC();
            detail.Decode(ref data, 0, msgLen);
            ToDay = (int)detail.m_dwDay;
            if (refreshLogInEventHandler != null)
            {
                // A new list is built on each reply, ordered by table key.
                refreshLogInEventHandler(_loginData.Data.OrderBy(p => p.Key).Select(p => p.Value).ToList());
            }
        }
    }
}
