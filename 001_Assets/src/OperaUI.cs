/*
 * Plays the dialogue part of opera scripts with two speaker slots, each holding a name, a zoom, an
 * animation and a 3D character. A shared camera renders that character into one render texture.
 * showAppearance stores a speaker's data per side. showText then chooses the side, shows that
 * speaker and writes the name, after which Update types the message one character per frame.
 * Update runs the next instruction whenever the manager reports _ended; an _end result hides the
 * panel and calls showDrama. Left or right pad input skips the drama, and nothing advances while a
 * CGController instance exists.
 */
using UnityEngine;
using Assets.GameLogic.GameData;
using Assets.GameLogic.GameModules.OperaModule;
using Assets.GameLogic.Data;
using Assets.Core.Debugger;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.Core;
using Assets.Core.Helper;
using Assets.Core.Module;
using static Assets.GameLogic.GameDefines;

public class OperaUI : MonoBehaviour, Assets.Core.Helper.IVirtualPadReceiver
{
		const float INTERVAL = 0.0002f;
    float _interval = INTERVAL;
		
		public static OperaUI Instance=null;
		/// <summary>
		/// Created once in Start and shared by both portraits, so only one speaker's character is
		/// rendered at a time.
		/// </summary>
		RenderTexture _appearanceTexture = null;
		public UITexture LeftAppearanceUI;
    public UITexture RightAppearanceUI;
		string message;
    string leftName;
    string rightName;
		/// <summary>
		/// Orthographic camera sizes per side, copied from the Actor in showAppearance and applied
		/// in showText.
		/// </summary>
		float leftOrthographicSize=0;
		float rightOrthographicSize=0;

    /// <summary>
    /// For a left speaker, the name and the message share rightLabel: showText writes the name
    /// there and textShowUpdate appends the message after it, while leftLabel stays empty. A right
    /// speaker is the mirror case.
    /// </summary>
    bool showMessageLeft = false;
    int pos;//indicate current text position.
    ExeState exeState;

    public UnityEngine.Camera AppearanceCamera;
		public Transform AppearanceRoot;
		GameObject NPCObject = null;
    string leftFigure;
    string rightFigure;
    /// <summary>
    /// Figure now shown; onShowAppearance skips rebuilding for the same figure, and closing clears
    /// it so the next open rebuilds.
    /// </summary>
    string currentFigure;
    string leftAnim="stand";
    string rightAnim="stand";

    /// <summary>
    /// True while the Button's Background and Label cover the screen; closeScreen and openScreen
    /// act only when the flag differs.
    /// </summary>
    bool bBlacked;
		short leftWingId;
		short rightWingId;
		void Awake()
		{
			 Instance=this;
		}
    void Start()
    {
				if(!_appearanceTexture)
				{
					// A 300 by 400 texture with a 32-bit depth buffer, used as the camera target
					// and as both portrait textures.
					_appearanceTexture=new RenderTexture(300,400,32);
       	 		_appearanceTexture.name="appTexure";
          		_appearanceTexture.Create();
       		 	AppearanceCamera.targetTexture=_appearanceTexture;
        	  	LeftAppearanceUI.mainTexture=_appearanceTexture;
          		RightAppearanceUI.mainTexture=_appearanceTexture;
						
						// New sudden NPC bug first time show, not disapear, used to prevent this happen.
						AppearanceCamera.gameObject.active=false;
						AppearanceCamera.gameObject.active=true;
				}
    }
		void OnDestroy()
	  {
				VirtualPad.UnregisterReceiver(this);
		}
		public void resetText()
		{
				Transform leftLabel = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
        setLabel(leftLabel, string.Empty);

        Transform rightLabel = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
        setLabel(rightLabel, string.Empty);
		}
    void OnUIToggle(UIBlock ui)
    {
				// Both speaker labels are blanked on every open and close.
				resetText();
        if (ui.Opened)
        {
            // An open chat view is hidden first; pad input then goes to OnDirectionChange while
            // this panel is open.
            if (ChatView.Instance != null && ChatView.Instance.Opened())
            {
                MainUI.Instance.ShowUIBlock(ChatView.Instance.gameObject.name, false);
            }
						VirtualPad.Activate(true);
						VirtualPad.RegisterReceiver(this);
            Transform leftLabel = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
            setLabel(leftLabel, string.Empty);

            Transform rightLabel = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
            setLabel(rightLabel, string.Empty);

            // Setting the flag to true makes openScreen below hide the cover even if it was
            // already hidden.
            bBlacked = true;
            openScreen();
            OperaModule.Instance.operaMgr.IsShowing = true;
            doNextInstruction();
        }
        else
        {
            // Closing destroys the portrait character and drops unused assets on low-memory
            // devices.
            if (NPCObject != null)
                Destroy(NPCObject);
            currentFigure = string.Empty;
            if (DRAVEVANHelper.LowMemWaring || DRAVEVANHelper.LowMemDevice)
            {
                DRAVEVANHelper.UnloadUnuseAndGC();
            }
            OperaModule.Instance.operaMgr.IsShowing = false;
						VirtualPad.UnregisterReceiver(this);
        }
    }

    //smooth update instead of using Append method which is low speed.
    void textShowUpdate()
    {
        UILabel tmpLabel = null;
        Transform Button = DRAVEVANHelper.GetChildRecursively(gameObject, "Button");
        Transform Back = Button.Find("Label");
        // While the cover's Label is active, the message types into it and both speaker labels are
        // blanked each step; only pos ends the typing there.
        if (Back.gameObject.active)
        {
            tmpLabel = Back.gameObject.GetComponent<UILabel>();
            resetText();
        }
        else
        {
            Transform tmpTransform = null;
            int len = 0;//null is treated as zero.
            string tmpName = null;
            if (showMessageLeft)
            {
                tmpTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
                Transform nameTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
                UILabel nameLabel = nameTransform.gameObject.GetComponent<UILabel>();
                nameLabel.text = string.Empty;

                tmpName = rightName;
            }
            else
            {
                tmpTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
                Transform nameTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
                UILabel nameLabel = nameTransform.gameObject.GetComponent<UILabel>();
                nameLabel.text = string.Empty;

                tmpName = leftName;
            }
            tmpLabel = tmpTransform.gameObject.GetComponent<UILabel>();
            if (tmpName != null)
            {
                len = tmpName.Length;
            }

            // The label already holds the speaker prefix. For an actor named Ann the prefix is
            // "Ann", a colon, CR LF and eight spaces, 14 characters, so a 20-character message
            // stops at 34.
            if (tmpLabel.text.Length - len == message.Length)
                return;
        }
        if (pos < message.Length)
        {
            tmpLabel.text += message[pos];
            pos++;
        };
    }

    //get updated automatically by the Monobehaviour framework every frame.
    void Update()
    {
				// Nothing ticks while a CGController instance exists, so both typing and
				// instruction advance pause.
				if(CGController.Instance!=null)
		 		{
				 	  return ;
		 		}
        if (_interval <= 0)
        {
            if (message != null && message != string.Empty)
                textShowUpdate();
        }
        else
        {
            _interval -= Time.deltaTime;
        }
        // Runs the next instruction once the manager marks the current one _ended.
        if(OperaModule.Instance != null && OperaModule.Instance.operaMgr.InstrutState == ExeState._ended)
        {
            doNextInstruction();
        }
    }

		protected void setLabel(Transform tran,string text)
		{
				// Does nothing when the transform is null.
				if(tran!=null)
				{
		        UILabel tmpUI = tran.gameObject.GetComponent<UILabel>();
		        tmpUI.text = text;
				}
		}

    void doNextInstruction()
    {
				if(CGController.Instance!=null)
		 		{
				 	  return ;
		 		}
			
				
        if (OperaModule.Instance.operaMgr.InstrutState == ExeState._waitUpdate)
            return;

        pos = 0;
        _interval = INTERVAL;

        // Clearing the message stops Update from typing until showText sets a new one.
        message = string.Empty;

        Transform Button = DRAVEVANHelper.GetChildRecursively(gameObject, "Button");
        Transform ff = Button.Find("Label");
        // The cover label is blanked too, not only the two speaker labels.
        setLabel(ff, string.Empty);

        Transform leftLabel = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
        setLabel(leftLabel, string.Empty);

        Transform rightLabel = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
        setLabel(rightLabel, string.Empty);

        OperaManager operaMgr = OperaModule.Instance.operaMgr;
        exeState = operaMgr.exeFirstInstruct();

        // _end hides this panel and passes control to the manager's showDrama.
        if (exeState == ExeState._end)
        {
            MainUI.Instance.ShowUIBlock("OperaUI", false);
            operaMgr.showDrama();
        }
    }
    public void showText(Dialogue dialogue)//Show text in dialogue box.
    {
        TalkMessageData tmd = TalkMessageManager.Instance.GetTalkMessageData(dialogue.messageID);
        message = tmd.name;
        // A left speaker's message goes to the right label and a right speaker's to the left; see
        // showMessageLeft.
        showMessageLeft = !dialogue.left;
        // Both portraits are hidden, then onShowAppearance shows only the speaker's side.
        resetAppearance();
        if (dialogue.left)
        {
            AppearanceCamera.orthographicSize = leftOrthographicSize ;
            onShowAppearance(leftFigure, LeftAppearanceUI,leftAnim, leftWingId);
            Transform tmpTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
            Transform nameTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
            setLabel(nameTransform, leftName);
            setLabel(tmpTransform, string.Empty);

        }
        else
        {
            AppearanceCamera.orthographicSize = rightOrthographicSize ;
            onShowAppearance(rightFigure, RightAppearanceUI, rightAnim, rightWingId);
            Transform tmpTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "rightLabel");
            Transform nameTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "leftLabel");
            setLabel(nameTransform, rightName);
            setLabel(tmpTransform, string.Empty);
        }
    }

    protected void onShowAppearance(string figure, UITexture appearanceUI, string anim, short wingId)
    {
		appearanceUI.gameObject.SetActiveRecursively(true);
		// The portrait is shown again even when the figure is unchanged, so repeated lines by one
		// speaker keep the existing character and its animation.
		if (currentFigure==figure)
		{
			return;
		}
		currentFigure=figure;
		
		if (NPCObject!=null)
		{
			Destroy(NPCObject);
		}

        // A null figure leaves the old character destroyed and creates none, giving an empty
        // portrait.
        if (figure != null)
        {
            NPCObject = CharacterManager.Instance.CreateCharacterAppearance(AppearanceRoot, figure, false, wingId);
            Transform fig = NPCObject.transform.Find("Appearance");
            // The animation is set to loop and started only when an Appearance child with an
            // animation exists.
            if (fig != null && fig.animation != null)
            {
                fig.animation[anim].wrapMode = WrapMode.Loop;
                fig.animation.DoAction(anim);
            }
            NPCObject.UnlitMaterial();
        }
    }
    protected void resetAppearance()
    {
        RightAppearanceUI.gameObject.SetActiveRecursively(false);
        LeftAppearanceUI.gameObject.SetActiveRecursively(false);
    }

    public void showAppearance(Actor actor)//show current player's appearance
    {
        UITexture tmpAppearanceUI = null;
        resetAppearance();
        if (actor.left)
        {
            leftFigure = actor.figure;
            tmpAppearanceUI = LeftAppearanceUI;
            // The stored name ends with a colon, a line break and eight spaces, so the message
            // typed after it starts on an indented new line.
            leftName = actor.name + ":\r\n        ";
            leftOrthographicSize = actor.orthographicSize;
            leftAnim = actor.anim;
            leftWingId = actor.wingId;
        }
        else
        {
            rightFigure = actor.figure;
            tmpAppearanceUI = RightAppearanceUI;
            rightName = actor.name + ":\r\n        ";
            rightOrthographicSize = actor.orthographicSize;
            rightAnim = actor.anim;
            rightWingId = actor.wingId;
        }
        // Shows the character at once on the actor's side, using the actor's own values.
        onShowAppearance(actor.figure, tmpAppearanceUI, actor.anim, actor.wingId);
    }
    public void closeScreen()
    {
        // Shows the Button's Background and Label as a cover; a second call does nothing until
        // openScreen runs.
        if (!bBlacked)
        {
            resetText();
            Transform Button = DRAVEVANHelper.GetChildRecursively(gameObject, "Button");
            Transform Back = Button.Find("Background");
            Back.gameObject.SetActiveRecursively(true);
            Transform Back1 = Button.Find("Label");
            Back1.gameObject.SetActiveRecursively(true);
            bBlacked = true;
        }
    }
    public void openScreen()
    {
        // Hides the cover and clears the speaker text; does nothing if it is already hidden.
        if (bBlacked)
        {
            resetText();

            Transform Button = DRAVEVANHelper.GetChildRecursively(gameObject, "Button");
            Transform Back = Button.Find("Background");
            Back.gameObject.SetActiveRecursively(false);
            Transform Back1 = Button.Find("Label");
            Back1.gameObject.SetActiveRecursively(false);
            bBlacked = false;
        }

    }
    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block.Opened;
    }

		/// <summary>
		/// These two are part of the pad receiver contract and do nothing here.
		/// </summary>
		public void OnPlayBegin(){}
		public void OnPlayEnd(){}
		public void OnDirectionChange (Dir dir)
		{
				// Left or right input skips the rest of the drama; other directions are ignored.
				if(dir==Dir.Left || dir==Dir.Right)
				{
						Debug.Log("Input horizon message");
						OperaManager operaMgr = OperaModule.Instance.operaMgr;
            operaMgr.skipDrama();
				}
		}
}
