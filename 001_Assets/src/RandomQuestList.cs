/*
 * Builds the bulletin board's random quest rows. refresh instantiates one questItem prefab per
 * quest in the BulletinBoard on Host, up to five, and fills in each row's name, stars, state
 * colors and rewards. It then sets up the board's reset button and remaining-count label. reset
 * asks the board to show its list, destroys the old rows and rebuilds them, so Host must carry a
 * BulletinBoard before either is called.
 */
using UnityEngine;
using CProto;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.Core.Module;
using Assets.GameLogic.GameModules.QuestModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;


public class RandomQuestList : MonoBehaviour {
    public GameObject questItem;
    public GameObject Host = null;
	// Use this for initialization
	void Start () {

        Module<ArmyGroupManager>.Instance.OnWelfareBuff();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Object.Destroy is deferred to the end of the frame, so the child count does not shrink
    /// inside the loop and every row is visited. During that frame the old rows still exist beside
    /// any rows refresh adds.
    /// </summary>
    public void clear()
    {
        for (int i = 0; i < gameObject.transform.GetChildCount(); ++i)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            if (child != null)
            {
                Object.Destroy(child);
            }
        }
    }

    public void reset()
    {
        BulletinBoard BulletinBoardScript = Host.GetComponent<BulletinBoard>();
        BulletinBoardScript.showList();
        clear();
        refresh();
    }

    /// <summary>
    /// Either transform may be null and is then skipped. Numbers are shortened by
    /// ShortenNumberString. For the experience icon, the master's gang buff text is appended in
    /// parentheses when the army group manager returns one.
    /// </summary>
    void showValue( Transform iconTran, string iconName, Transform labelTran, uint num)
    {
        if (iconTran != null)
        {
            UISprite picMoney = iconTran.gameObject.GetComponent<UISprite>();
            picMoney.spriteName = iconName;
        }
        if (labelTran != null)
        {
            UILabel labelMoney = labelTran.gameObject.GetComponent<UILabel>();
            string labelStr = DRAVEVANHelper.ShortenNumberString(num);
            if (iconName == "icn_exp")
            {
                GameObject master = Module<CharacterManager>.Instance.Master;
                if (master != null)
                {
                    Player playerScript = master.GetComponent<Player>();
                    int gangId = (int)playerScript.GetAttribute(CONSTANT.LIFEATT_GANG_ID);
                    string strBuff = Module<ArmyGroupManager>.Instance.GetQuestBuff(gangId);
                    if (strBuff != null)
                    {
                        labelStr = labelStr + "(" + strBuff + ")" ;
                    }
                }
            }
            labelMoney.text = labelStr;
        }
    }

    /// <summary>
    /// Fills at most two slots, awardIcon1/awardLabel1 and awardIcon2/awardLabel2, in the order
    /// experience, money, contribution, reputation, skipping zero values. For example, experience
    /// 0, money 50, contribution 10 and reputation 5 put money in slot 1 and contribution in slot
    /// 2, and reputation is not shown.
    /// </summary>
    public void showAward(QuestAward qa, Transform questInfoTran)
    {
        int idx = 1;
        if (qa.m_experience > 0)
        {
            string iconStr = "awardIcon" + idx;
            Transform picTran = questInfoTran.FindChild(iconStr);
            string numStr = "awardLabel" + idx;
            Transform labelTran = questInfoTran.FindChild(numStr);
            showValue(picTran, "icn_exp", labelTran, qa.m_experience);
            idx++;
        }

        if (qa.m_money > 0)
        {
            string iconStr = "awardIcon" + idx;
            Transform picTran = questInfoTran.FindChild(iconStr);
            string numStr = "awardLabel" + idx;
            Transform labelTran = questInfoTran.FindChild(numStr);
            showValue(picTran, "icn_money", labelTran, qa.m_money);
            idx++;
            
        }

        // Experience and money need no idx check, since they can only reach slot 2; the later two
        // stop once both slots are used.
        if (idx < 3 && qa.m_contribution > 0)
        {
            string iconStr = "awardIcon" + idx;
            Transform picTran = questInfoTran.FindChild(iconStr);
            string numStr = "awardLabel" + idx;
            Transform labelTran = questInfoTran.FindChild(numStr);
            showValue(picTran, "risk", labelTran, qa.m_contribution);
            idx++;
        }
        
        if (idx < 3 && qa.m_reputation > 0)
        {
            string iconStr = "awardIcon" + idx;
            Transform picTran = questInfoTran.FindChild(iconStr);
            string numStr = "awardLabel" + idx;
            Transform labelTran = questInfoTran.FindChild(numStr);
            showValue(picTran, "icn_money", labelTran, qa.m_reputation);
            idx++;
        }
    }

    public void refresh()
    {
        BulletinBoard BulletinBoardScript = Host.GetComponent<BulletinBoard>();

        // Caps the rows at five: seven quests build rows 0 to 4.
        short nMax = BulletinBoardScript.questInfoList.Count < 5 ? (short)BulletinBoardScript.questInfoList.Count : (short)5;
        for (short i = 0; i < nMax; ++i) 
        {

            GameObject gobj = (GameObject)GameObject.Instantiate(questItem);
            if (gobj != null)
            {
                Transform tmpTran = gobj.transform;
                // Each row steps 85 down; row 2 sits 170 below the prefab's own position.
                Vector3 localPos = tmpTran.localPosition + new Vector3(0, -i * 85, 0);
                Vector3 localScale = tmpTran.localScale;
                Quaternion localRotate = tmpTran.localRotation;

                // Local position, scale and rotation are read before reparenting and written back
                // after. Assigning parent keeps the world transform, which would otherwise change
                // the local values.
                tmpTran.parent = gameObject.transform;
                tmpTran.localPosition = localPos;
                tmpTran.localScale = localScale;
                tmpTran.localRotation = localRotate;

                RandomQuest random = gobj.GetComponentInChildren<RandomQuest>();
                // questIdx is the row's index into questInfoList, the same i used below.
                random.questIdx = i;
                random.host = Host;
                QuestData questData = Module<QuestDataManager>.Instance.GetQuestData((short)BulletinBoardScript.questInfoList[i].m_dwQuestID);

                Transform questItem = tmpTran.FindChild("QuestItem");
                Transform questLabelTran = questItem.FindChild("Label");
                UILabel questLabel = questLabelTran.GetComponent<UILabel>();
                questLabel.text = questData.name;

                UIButtonMessage buttonMsg = gobj.GetComponentInChildren<UIButtonMessage>();
                buttonMsg.target = questItem.gameObject;

                Transform QuestItemBgTran = tmpTran.FindChild("Button");
                UIDisableButton btn = QuestItemBgTran.gameObject.GetComponent<UIDisableButton>();
                // Button state is set in sequence. Five stars disables it, then being accepted,
                // accomplished or at status 5 each disable it again and recolor the background,
                // with a later match overwriting an earlier color.
                if (BulletinBoardScript.questInfoList[i].m_star == 5)
                {
                    btn.EnableButton(false);
                }
                else
                {
                    btn.EnableButton(true);
                }
                QuestManager mgr = Module<QuestModule>.Instance.QuestMgr;
                if (mgr.isAcceptedQuest(BulletinBoardScript.questInfoList[i].m_dwQuestID)) // 接受了任务
                {
                    btn.EnableButton(false);

                    Transform backTran = questItem.FindChild("Background");
                    UISlicedSprite tmpSprite1 = backTran.gameObject.GetComponent<UISlicedSprite>();
                    tmpSprite1.color = Color.gray;
                }

                if (mgr.isAccomplishedQuest(BulletinBoardScript.questInfoList[i].m_dwQuestID))   // 已完成任务
                {
                    btn.EnableButton(false);

                    Transform backTran1 = questItem.FindChild("Background");
                    UISlicedSprite tmpSprite2 = backTran1.gameObject.GetComponent<UISlicedSprite>();
                    tmpSprite2.color = new Color(0.5803f, 0.9333f, 0.7098f, 0.9254f);
                }

                if (BulletinBoardScript.questInfoList[i].m_bQuestStatus == 5)
                {
                    btn.EnableButton(false);

                    Transform backTran1 = questItem.FindChild("Background");
                    UISlicedSprite tmpSprite2 = backTran1.gameObject.GetComponent<UISlicedSprite>();
                    tmpSprite2.color = new Color(0.5f, 0.65625f, 0.957f, 0.9375f);
                }

                // Hides the stars above the quest's star count: m_star 3 hides star4 and star5,
                // and m_star 5 hides none.
                for (ushort j = BulletinBoardScript.questInfoList[i].m_star; j < 5; ++j)
                {
                    string starStr = "star" + (j + 1).ToString();
                    Transform starTran = questItem.FindChild(starStr);
                    if (starTran != null)
                    {
                        starTran.gameObject.SetActiveRecursively(false);
                    }
                }



                showAward(BulletinBoardScript.questInfoList[i].m_QuestAward, questItem);
            }

        }

        // When checkResetBtn is false, ShowResetBtn gets false and the count label is deactivated.
        // Otherwise the label is shown only if the current VIP level's refreshActivity is nonzero,
        // and it shows 9 minus resetCount. For example, resetCount 3 shows 6, and at 9 or more
        // ShowResetBtn gets false.
        bool shouldReset = BulletinBoardScript.checkResetBtn();
        UIDisableButton resetBtn = BulletinBoardScript.ResetBtn.GetComponent<UIDisableButton>();
        resetBtn.EnableButton(shouldReset);
        if (shouldReset == false)
        {
            BulletinBoardScript.ShowResetBtn(false);
            BulletinBoardScript.ResetCountLabel.SetActiveRecursively(false);
        }
        else
        {
            if (Module<VIPManager>.Instance.CurrentVipInfo.BasData.refreshActivity != 0)
            {
                BulletinBoardScript.ResetCountLabel.SetActiveRecursively(true);
                UILabel label = BulletinBoardScript.ResetCountLabel.GetComponent<UILabel>();
                label.text = System.String.Format(Localization.GetString("quest_reset_count"), (9 - BulletinBoardScript.resetCount));
                if (BulletinBoardScript.resetCount >= 9)
                    BulletinBoardScript.ShowResetBtn(false);
                else
                    BulletinBoardScript.ShowResetBtn(true);
            }
            else
            {
                BulletinBoardScript.ShowResetBtn(false);
                BulletinBoardScript.ResetCountLabel.SetActiveRecursively(false);
            }
            
        }
    }

}
