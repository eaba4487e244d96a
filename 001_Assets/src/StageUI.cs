/*
 * Plays a scripted dialogue scene with two character figures, a speaker name and a line of text
 * typed out one character per frame. Each figure is rendered by its own camera into a texture that
 * a UI element displays. Opening the UI block registers for pad input, loads the stage background
 * and runs the first instruction from the opera manager. showAppearance and showText then set the
 * figures and the text, and while the manager reports _none, Update pulls the next instruction. At
 * _end the block is hidden and control returns to the main UI; on close the figures are destroyed
 * and the background is unloaded.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.OperaModule;
using static Assets.GameLogic.GameDefines;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TicDownModule;
using Assets.GameLogic.GameModules.DataModule;
using CProto;
public class StageUI : MonoBehaviour , IVirtualPadReceiver
{
    /// <summary>
    /// Delay in seconds, counted down by Update, before a freshly started line begins typing;
    /// doNextInstruction resets it for each instruction.
    /// </summary>
    private const float INTERVAL = 0.0002f; 
    
    private string leftAnim = "stand";
    private string rightAnim = "stand";
    
    private RenderTexture _LeftappearanceTexture = null;
    private RenderTexture _RightappearanceTexture = null;
    public UITexture LeftAppearanceUI ;
    public UITexture RightAppearanceUI ;
    public Camera LeftAppearanceCamera ;
    public Transform LeftAppearanceRoot ;
    public Camera RightAppearanceCamera ;
    public Transform RightAppearanceRoot ;
    public GameObject NameShow;
    public GameObject LeftName;
    
    private string message = null;
    private string leftName = null;
    private string rightName = null;
    /// <summary>
    /// Index of the next character of message to append; it is reset to 0 for each instruction.
    /// </summary>
    private int pos;
    private float _interval = StageUI.INTERVAL;
    private ExeState exeState;
    
    private GameObject LeftObject = null;
    private GameObject RightObject = null;  
    public GameObject Finger;
    private bool fingerTween = false;
    
	private string rightFigure;
	private string leftFigure;
	/// <summary>
	/// Side that spoke last, so showText runs the focus tweens only when the speaker changes side.
	/// </summary>
	private bool left = false;
	/// <summary>
	/// Set once the left panel has slid aside for a right figure; it is cleared each time the block
	/// opens.
	/// </summary>
	private bool tweenPositioned = false;
    private string backGround = null;
    /// <summary>
    /// Wing id for the right figure, read by onshowRightAppearance when that figure is actually
    /// created.
    /// </summary>
    private short rightWingID;
    

    public string BackGround
    { set { backGround = value; } }

    void  Start ()
    {
        left = false;

        // Each texture is built only once. Its camera renders into a 300x400 target with a 32-bit
        // depth buffer, and a UI texture displays the result.
        if (!_LeftappearanceTexture)
        {
            _LeftappearanceTexture = new RenderTexture((int)(300),(int)(400), 32); // 32 bit depth
            _LeftappearanceTexture.name = "LeftappTexure";
            _LeftappearanceTexture.Create();
            LeftAppearanceCamera.targetTexture = _LeftappearanceTexture;
            LeftAppearanceUI.mainTexture =_LeftappearanceTexture;
            RightAppearanceUI.mainTexture =_LeftappearanceTexture;
            LeftAppearanceCamera.gameObject.active=false;
            LeftAppearanceCamera.gameObject.active=true;
        }
        if (!_RightappearanceTexture)
        {
            _RightappearanceTexture = new RenderTexture((int)(300), (int)(400), 32); // 32 bit depth
            _RightappearanceTexture.name = "RightappTexure";
            _RightappearanceTexture.Create();
            RightAppearanceCamera.targetTexture = _RightappearanceTexture;
            RightAppearanceUI.mainTexture =_RightappearanceTexture;
            RightAppearanceUI.mainTexture =_RightappearanceTexture;
            RightAppearanceCamera.gameObject.active = false;
            RightAppearanceCamera.gameObject.active = true;
        }
    }
    void OnDestroy()
    {
        // The render textures created in Start are destroyed together with this component.
        GameObject.Destroy(_LeftappearanceTexture);
        GameObject.Destroy(_RightappearanceTexture);
    }

    private void setBackground()
    {
        OperaManager mgr = Module<OperaModule>.Instance.operaMgr;
        
        Transform trans = DRAVEVANHelper.GetChildRecursively(gameObject, "Scene");
        Transform bgtrans = trans.FindChild("Background");
        // The texture is loaded from "scene/" plus the manager's background name and placed on the
        // Background child's material; closing the block unloads it again.
        String path = "scene/" + mgr.StageBackground;
        bgtrans.gameObject.renderer.material.mainTexture = (Texture)ResourceMgr.Load(path);
        
        TweenPosition twp = trans.GetComponent<TweenPosition>();
        // Restarting the tween moves the scene in from the position OnUIToggle sets on close,
        // (-1400, 67, -1).
        twp.Reset();
        twp.Play(true);
        

        showName(NameShow, String.Empty);
    }
    private void showName(GameObject NameObject , string name)
    {
        // A null or empty name hides the whole name object. Any other name shows it and is written
        // into LeftName's label, whichever object was passed.
        if (name == null || name == String.Empty)
        {
            NameObject.SetActiveRecursively(false);
            return;
        }
        else
        {
            NameObject.SetActiveRecursively(true);
        }

        UILabel nameLab = LeftName.GetComponent<UILabel>();
        nameLab.text = name;
    }
    private void OnUIToggle(UIBlock ui)
    {
        // Both flags start fresh for each opening, so the left panel slides aside again for the
        // first right figure of a new scene.
        tweenPositioned = false;
        fingerTween = true;
        
        if (ui.Opened)
        {
            VirtualPad.Activate(true);
            VirtualPad.RegisterReceiver(this);
            setBackground();
            openScreen();
            
            Transform trans = DRAVEVANHelper.GetChildRecursively(gameObject, "LeftObject");
            // The left panel is put back at its start position, which the slide tween in
            // showRightAppearance may have moved.
            trans.localPosition = new UnityEngine.Vector3(0, -86, -3);
            
            Module<OperaModule>.Instance.operaMgr.IsShowing = true;
            // The first instruction runs right away; later ones are pulled from Update.
            doNextInstruction();
            
            Transform ffinger = DRAVEVANHelper.GetChildRecursively(gameObject, "Finger");
            ffinger.localPosition = new Vector3(519,-224,-5);

            TyroUI.Instance.ShowTyro(false);
        }   
        else
        {
            if( LeftObject != null )
                GameObject.Destroy(LeftObject);
            if( RightObject != null )
                GameObject.Destroy(RightObject);
									
            Module<OperaModule>.Instance.operaMgr.IsShowing = false;
            Transform trans = DRAVEVANHelper.GetChildRecursively(gameObject, "Scene");
            trans.localPosition = new UnityEngine.Vector3(-1400, 67, -1);
            
            Transform bgtrans = trans.FindChild("Background");
            // The background loaded in setBackground is unloaded. After a low-memory warning, or
            // on a low-memory device, unused assets are collected as well.
            Resources.UnloadAsset(bgtrans.gameObject.renderer.material.mainTexture);
            
            if( DRAVEVANHelper.LowMemWaring || DRAVEVANHelper.LowMemDevice )
                DRAVEVANHelper.UnloadUnuseAndGC();
									
            VirtualPad.UnregisterReceiver(this);

            GameObject mMasterObj = Module<CharacterManager>.Instance.Master;
            Player mMasterPlayer = mMasterObj.GetComponent<Player>();
            // The guide arrow is shown again only when the master player's temp-role attribute is
            // above zero.
            uint uTempRole = mMasterPlayer.GetAttribute( CONSTANT.LIFEATT_IS_TEMP_ROLE );
            bool bShow = false;
            if (uTempRole > 0)
                bShow = true;

            TyroUI.Instance.ShowTyro(bShow);
        }
    }
    void Update()
    {	        
        
        // While the delay runs, the text waits; once it reaches zero, one character is added per
        // frame until the line is complete.
        if (_interval <= 0)
        {
            if( message != null && message != String.Empty )
                textShowUpdate();
        }
        else
            _interval -= Time.deltaTime;
        
        // While the manager's last state is _none, a new instruction is pulled every frame; any
        // other state stops this loop, because exeState only changes in doNextInstruction.
        if( exeState == ExeState._none )
            doNextInstruction();
        

    }

    public void showLeftAppearance(string resPath , short wingId)
    {
		leftFigure = resPath;
        // Passing the field by ref lets onShowAppearance replace the stored left figure.
        onShowAppearance(leftFigure, "LeftObject", LeftAppearanceRoot, ref LeftObject , leftAnim , wingId);
    }
    public void onShowAppearance(string figure,string appearanceUI,Transform root, ref GameObject obj , string anim , short wingId)
    {
        
        Transform Appearance = DRAVEVANHelper.GetChildRecursively(gameObject, appearanceUI);
        
        // The panel's color tween replays from the start on every figure change, even when the new
        // figure is empty.
        TweenColor tweenColor = Appearance.GetComponent<TweenColor>();
        tweenColor.Reset();
        tweenColor.Play(true);
        
        // The previous figure is destroyed first, so an empty figure string leaves that side with
        // no figure.
        if (obj != null)
            GameObject.Destroy(obj);
        
        if (figure != null && figure != String.Empty)
        {
            
            obj = Module<CharacterManager>.Instance.CreateCharacterAppearance(root, figure, false , wingId);
            playAnimation(obj, anim);
            
            DRAVEVANHelper.UnlitMaterial(obj);
        }
    }
    private void stopAnimation(GameObject obj)
    {
        Transform ChildBody = obj.transform.Find("Appearance");
        if (ChildBody != null && ChildBody.animation != null)
            ChildBody.animation.Stop();
    }
    private void playAnimation( GameObject obj , string anim )
    {
        Transform ChildBody = obj.transform.Find("Appearance");
        if (ChildBody != null && ChildBody.animation != null)
        {
            ChildBody.animation[anim].wrapMode=WrapMode.Loop;
            DRAVEVANHelper.DoAction(ChildBody.animation, anim, true, false);
        }
    }
    public void onshowRightAppearance()
    {
		onShowAppearance(rightFigure, "RightObject", RightAppearanceRoot, ref RightObject , rightAnim , rightWingID );
    }
    public void showRightAppearance(string resPath)
    {
        
		rightFigure = resPath;
        Transform trans = DRAVEVANHelper.GetChildRecursively(gameObject, "LeftObject");
        TweenPosition towPos = trans.GetComponent<TweenPosition>();
    
        // With no left figure, the right figure appears at once. Otherwise the first call only
        // starts the left panel's slide and sets tweenPositioned, and the right figure is created
        // by a later call or by a direct call to onshowRightAppearance. Example: with a left
        // figure shown, the first right actor only slides the panel and the second creates the
        // figure.
        if (LeftObject == null)
            onshowRightAppearance();
        else if (!tweenPositioned)
        {
            towPos.Reset();
            towPos.Play(true);
            
            tweenPositioned = true;
        }
        else
            onshowRightAppearance();
    }
    public void showAppearance(Actor actor)
    {
        if(actor.left == true)
        {
            // Each side has its own camera, so the actor's orthographic size zooms only that
            // side's figure.
            LeftAppearanceCamera.orthographicSize = actor.orthographicSize;
            leftName = actor.name;
            leftAnim = actor.anim;
            showName(NameShow,leftName);
            showLeftAppearance(actor.figure , actor.wingId);
        }
        else
        {
            RightAppearanceCamera.orthographicSize = actor.orthographicSize;
            rightName = actor.name;
            rightAnim = actor.anim;
            showName(NameShow, rightName);
            // Stored before showRightAppearance because the figure may be built later from the
            // fields.
            rightWingID = actor.wingId;
            showRightAppearance(actor.figure);
        }
       
    }
    private void scaleActorPanel( string panelName , bool mode )
    {
        // Play(true) runs a tween forward and Play(false) runs it backward; showText uses this to
        // play the speaker's panel forward and the other panel in reverse.
        Transform trans = DRAVEVANHelper.GetChildRecursively(gameObject, panelName);
        TweenScale towScale = trans.GetComponent<TweenScale>();
        towScale.Reset();
        towScale.Play(mode);
    }
    private void colorActorPanel( string panelName , bool mode )
    {
        Transform trans = DRAVEVANHelper.GetChildRecursively(gameObject, panelName);
        TweenColor towColor = trans.GetComponent<TweenColor>();
        towColor.Reset();
        towColor.Play(mode);
    }
    public void showText(Dialogue dialogue)
    {
        
        TalkMessageData talkMsg = Module<TalkMessageManager>.Instance.GetTalkMessageData(dialogue.messageID);
        // An unknown message ID leaves the previous text and speaker in place.
        if(talkMsg == null)
            return;
        message = talkMsg.name;
       
        if ( dialogue.left == true )
        {
            // Start sets left to false, so a first right-hand line runs no tweens while a first
            // left-hand line does.
            if(left == false)
            {
                scaleActorPanel("LeftObject" , true);
                scaleActorPanel("RightObject" , false);
                colorActorPanel("LeftObject" , true);
                colorActorPanel("RightObject" , false);
                showName(NameShow,leftName);
            }
            left = true;
        }
        else
        {
            if(left == true)
            {
                scaleActorPanel("LeftObject" , false);
                scaleActorPanel("RightObject" , true);
                colorActorPanel("LeftObject" , false);
                colorActorPanel("RightObject" , true);
                showName(NameShow,rightName);
            }
            left = false;
        }
    }
    private void textShowUpdate()
    {
        UILabel label = null;
        Transform trans = DRAVEVANHelper.GetChildRecursively(this.gameObject, "Button");
        Transform button = trans.Find("Label");
        // When closeScreen has shown the button's label, the text is typed into that label and the
        // speaker name is hidden; otherwise it is typed into the Dialogue label.
        if (button.gameObject.active)
        {
            label = button.gameObject.GetComponent<UILabel>();
            showName(NameShow, String.Empty);
        }
        else
        {
            
            Transform DialogueObj = DRAVEVANHelper.GetChildRecursively(this.gameObject, "Dialogue");
            label = DialogueObj.gameObject.GetComponent<UILabel>();
            
            
            
        }
        
        // A finished line stops here. The length check relies on the label starting empty, which
        // doNextInstruction ensures. Example: "Hi" becomes "H", then "Hi", and then typing stops.
        if (label.text.Length == message.Length)
            return;

        // This guard keeps pos inside the message even when the label holds other text.
        if(pos< message.Length)
        {
            label.text += message[pos];
            pos++;
        }
       
        
    }
    private void doNextInstruction()
    {
        // Each instruction restarts typing. The index goes back to zero, the delay is reset, and
        // the dialogue label (and the button label when shown) is cleared before the manager runs
        // its next instruction.
        pos = 0;
        _interval = INTERVAL;
        
        Transform trans = DRAVEVANHelper.GetChildRecursively(this.gameObject, "Dialogue");
        if (trans != null)
        {
            UILabel label = trans.gameObject.GetComponent<UILabel>();
            label.text = String.Empty;
        }

        trans = DRAVEVANHelper.GetChildRecursively(this.gameObject, "Button");
        Transform button = trans.Find("Label");
        if (button.gameObject.active)
        {
            UILabel label = button.gameObject.GetComponent<UILabel>();
            label.text = String.Empty;
        }
        OperaManager opera = Module<OperaModule>.Instance.operaMgr;
        exeState = opera.exeFirstInstruct();
        // At _end the stage block is hidden and control passes to the manager's showDrama and the
        // main UI.
        if (exeState == ExeState._end)
        {
            MainUI.Instance.ShowUIBlock("StageUI" , false);
            opera.showDrama();
            MainUI.Instance.showMainUIbyMaster();
        } 
    }
    
    /// <summary>
    /// closeScreen and openScreen show or hide the button's background and label together; which
    /// state is active decides where textShowUpdate types.
    /// </summary>
    public void closeScreen()
    {
        Transform trans = DRAVEVANHelper.GetChildRecursively(this.gameObject, "Button");
        
        Transform backGround = trans.Find("Background");
        backGround.gameObject.SetActiveRecursively(true);
        
        Transform label      = trans.Find("Label");
        label.gameObject.SetActiveRecursively(true);
    }
    public void openScreen()
    {
        Transform trans = DRAVEVANHelper.GetChildRecursively(this.gameObject, "Button");

        Transform backGround = trans.Find("Background");
        backGround.gameObject.SetActiveRecursively(false);
        
        Transform label = trans.Find("Label");
        label.gameObject.SetActiveRecursively(false);
    }
    #region VirtualPadReceiver
    public void OnPlayBegin()
    {
    }

    public void OnPlayEnd()
    {
    }
    
    public void OnDirectionChange(Assets.GameLogic.GameDefines.Dir dir)
    {
        // Only a left or right press skips the drama; any other direction is ignored.
        if(dir == Dir.Left || dir == Dir.Right)
        {
            Debug.Log("Input horizon message");
            OperaManager mgr = Module<OperaModule>.Instance.operaMgr;
            mgr.skipDrama();
        }
    }
    #endregion
}
