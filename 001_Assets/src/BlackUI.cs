/*
 * Drives a full-screen panel that plays opera-module instructions, types dialogue text into the
 * info label one character per frame, and shows an unlock prompt whose icon can fly to a target.
 * Opening the panel through OnUIToggle marks the opera manager as showing, runs the first
 * instruction and loads the stage background. After that, Update advances the typing and calls
 * doNextInstruction whenever the manager's instruction state is _ended. When an instruction
 * returns _end, the icon and target stored by showPrompt go to IconFlyin and to flyinEvent
 * subscribers, the panel hides itself and showDrama is called.
 */
using UnityEngine;
using Assets.GameLogic.GameData;
using Assets.GameLogic.GameModules.OperaModule;
using Assets.GameLogic.Data;
using Assets.Core.Debugger;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.Core;
using Assets.Core.Helper;
using Assets.Core.Module;
public class BlackUI : MonoBehaviour
{
    /// <summary>
    /// Subscribers receive the target stored by showPrompt once the instruction sequence ends;
    /// OnUIToggle adds FunctionView.DoOpen on every open.
    /// </summary>
    public delegate void FlyinEventHandler(IconFlyin.FlyTarget targetType);
    public event FlyinEventHandler flyinEvent;
    /// <summary>
    /// Delay in seconds before typing starts after each instruction; Update counts it down with
    /// Time.deltaTime, so typing begins on the first frame after it reaches zero or below.
    /// </summary>
    const float INTERVAL = 0.0002f;
    float _interval = INTERVAL;
    ExeState exeState;
    /// <summary>
    /// Full text of the current line, set by showText and typed out by textShowUpdate.
    /// </summary>
    string message;
    int pos;//indicate current text position.

    public GameObject info;

    string iconName;
    /// <summary>
    /// Kept from showPrompt so doNextInstruction can launch the fly-in after the last instruction;
    /// only values below FlyTarget.End trigger it.
    /// </summary>
    IconFlyin.FlyTarget targetType;
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null whenever no BlackUI exists.
		/// </summary>
		public static BlackUI Instance=null;
		void Awake()
		{
				Instance = this;	
		}
		void OnDestroy()
    {
				Instance = null;
		}
    void Start()
    {
				
    }

    void Update()
    {
        // Characters are typed only after the start delay has run out, and only while a non-empty
        // message is set.
        if (_interval <= 0)
        {
            if (message != null && message != string.Empty)
                textShowUpdate();
        }
        else
        {
            _interval -= Time.deltaTime;
        }

        // Polled every frame: when the manager reports the current instruction finished, the next
        // one runs here.
        if (OperaModule.Instance.operaMgr.InstrutState == ExeState._ended)
        {
            doNextInstruction();
        }
    }
    void setBackground()
    {
        OperaManager operaMgr = OperaModule.Instance.operaMgr;

        // The background texture is drawn on the Plane under the Stage child; its resource path is
        // "scene/" followed by the manager's StageBackground.
        Transform Stage = DRAVEVANHelper.GetChildRecursively(gameObject, "Stage");
        Transform Plane = Stage.FindChild("Plane");
        string st = ("scene/" + operaMgr.StageBackground);
        Plane.gameObject.renderer.material.mainTexture = (Texture2D)ResourceMgr.Load(st);
    }
    void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
						// The main UI buttons lose their colliders while the panel is open;
						// closing folds the buttons instead.
						MainUI.Instance.ButtonController.EnableCollider(false);
            TeachingManager.Instance.CheckBlackUI = true;

            OperaModule.Instance.operaMgr.IsShowing = true;
            // Runs the first instruction at once on open rather than waiting for Update to see an
            // _ended state.
            doNextInstruction();
            setBackground();

            if (FunctionView.Instance != null)
            {
                flyinEvent += FunctionView.Instance.DoOpen;
            }
        }
        else
        {
						MainUI.Instance.ButtonController.FoldButtons(false);
						if(FunctionView.Instance != null)
						{
							// Opens the function view for the last prompt target on close, in
							// addition to any flyinEvent call made when the sequence ended.
							FunctionView.Instance.DoOpen(targetType);
						}
            OperaModule.Instance.operaMgr.IsShowing = false;

            Transform Stage = DRAVEVANHelper.GetChildRecursively(gameObject, "Stage");
            Transform Plane = Stage.FindChild("Plane");
            // Frees the texture loaded in setBackground; on low-memory devices or after a
            // low-memory warning, unused assets are also unloaded and collected.
            Resources.UnloadAsset(Plane.gameObject.renderer.material.mainTexture);
            if (DRAVEVANHelper.LowMemWaring || DRAVEVANHelper.LowMemDevice)
            {
                DRAVEVANHelper.UnloadUnuseAndGC();
            }
        }

    }
    void doNextInstruction()
    {
        // While the manager waits on an update, nothing is reset, so the current text stays on
        // screen.
        if (OperaModule.Instance.operaMgr.InstrutState == ExeState._waitUpdate)
            return;

        // Restarts the typing: position zero, a fresh start delay and an empty label.
        pos = 0;
        _interval = INTERVAL;

        UILabel tbox = info.GetComponent<UILabel>();
        tbox.text = string.Empty;

        OperaManager operaMgr = OperaModule.Instance.operaMgr;
        exeState = operaMgr.exeFirstInstruct();

        // _end means the script is exhausted: a target below End, such as Bag, is added to
        // IconFlyin and sent to subscribers; End or higher skips both.
        if (exeState == ExeState._end)
        {
            if (targetType < IconFlyin.FlyTarget.End && IconFlyin.Instance != null)
            {
                IconFlyin.Instance.AddIcon(iconName, targetType, true);
            }
            if (targetType < IconFlyin.FlyTarget.End && flyinEvent != null)
            {
                flyinEvent(targetType);
            }
            MainUI.Instance.ShowUIBlock("BlackUI", false);

            operaMgr.showDrama();
        }
    }

    public void showText(Dialogue dialogue)//Show text in dialogue box.
    {
        // The name field of the looked-up message is the text to type; it appears only as Update
        // calls textShowUpdate.
        TalkMessageData tmd = TalkMessageManager.Instance.GetTalkMessageData(dialogue.messageID);
        message = tmd.name;
    }

    void textShowUpdate()
    {
        Transform tmpTransform = null;
        tmpTransform = info.transform;
        UILabel tmpLabel = tmpTransform.GetComponent<UILabel>();

        // Typing stops once the label is as long as the message. For example, a 5-character
        // message appends message[0] to message[4], one per call.
        if (tmpLabel.text.Length == message.Length)
            return;

        if (pos < message.Length)
        {
            tmpLabel.text += message[pos];
            pos++;
        }
    }

    public void showPrompt(PromptTarget pt)
    {
        Transform Sprite = DRAVEVANHelper.GetChildRecursively(gameObject, "Sprite");
        Transform textTip = DRAVEVANHelper.GetChildRecursively(gameObject, "textTip");
        // Without both the Sprite and textTip children, the prompt, icon name and target stay
        // unchanged.
        if (Sprite != null && textTip != null)
        {
            UISprite tmpUISprite = Sprite.gameObject.GetComponent<UISprite>();
            tmpUISprite.spriteName = pt.spriteName;
            iconName = pt.spriteName;
            targetType = pt.flyinTarget;
            
            // A Trainning target also calls FunctionView.SetPractics(true) before the tip text is
            // built.
            if (targetType == IconFlyin.FlyTarget.Trainning)
            {
                FunctionView.Instance.SetPractics(true);
            }
						
            UILabel tip = textTip.gameObject.GetComponent<UILabel>();
            string content = string.Empty;
            // Only Bag, Compass, forge, tactics and Team get a hint, made by inserting the
            // localized function name into function_openhint; any other target clears the tip.
            switch (pt.flyinTarget)
            {
                case IconFlyin.FlyTarget.Bag:
                    content = string.Format(Localization.GetString("function_openhint"), Localization.GetString("mainui_bag"));
                    break;
                case IconFlyin.FlyTarget.Compass:
                    content = string.Format(Localization.GetString("function_openhint"), Localization.GetString("mainui_compass"));
                    break;
                case IconFlyin.FlyTarget.forge:
                    content = string.Format(Localization.GetString("function_openhint"), Localization.GetString("mainui_forge"));
                    break;
                case IconFlyin.FlyTarget.tactics:
                    content = string.Format(Localization.GetString("function_openhint"), Localization.GetString("mainui_tactics"));
                    break;
                case IconFlyin.FlyTarget.Team:
                    content = string.Format(Localization.GetString("function_openhint"), Localization.GetString("mainui_team"));
                    break;
                default:
                    content = string.Empty;
                    break;
            }
            tip.text = content;
        }
    }
    /// <summary>
    /// Reports the open flag of the UIBlock on this same object.
    /// </summary>
    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block.Opened;
    }

}
