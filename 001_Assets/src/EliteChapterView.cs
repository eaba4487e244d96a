/*
 * Fills a five-slot elite chapter strip. One RenderTexture is split horizontally across five
 * UITextures. Each slot shows a monster entry's name in its quality colour, shows availability
 * through either a normal or a grayed shader, and shows or hides a sweep sprite. CamElite reads
 * its Camera component in OnPostRender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.StageModules;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.CombatModule.Model;

public class CamElite : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
         
    }

    void OnPostRender()
    {
        Camera cam = GetComponent<Camera>();
    }
}

public class EliteChapterView : MonoBehaviour {

    public EliteItem item1;
    public EliteItem item2;
    public EliteItem item3;
    public EliteItem item4;
    public EliteItem item5;

    public UITexture tex1;
    public UITexture tex2;
    public UITexture tex3;
    public UITexture tex4;
    public UITexture tex5;

	public UISprite    sprite1;
	public UISprite    sprite2;
	public UISprite    sprite3;
	public UISprite    sprite4;
	public UISprite    sprite5;

    protected List<EliteItem> items = new List<EliteItem>();
    protected List<UITexture> uiText = new List<UITexture>();
	protected UISprite[] uiSprite = new UISprite[5];


    /// <summary>
    /// Collects the inspector fields into lists indexed 0 to 4 so that SetMonData can loop over the
    /// slots.
    /// </summary>
    void Awake()
    {
        items.Add(item1);
        items.Add(item2);
        items.Add(item3);
        items.Add(item4);
        items.Add(item5);

        uiText.Add(tex1);
        uiText.Add(tex2);
        uiText.Add(tex3);
        uiText.Add(tex4);
        uiText.Add(tex5);
		uiSprite[0] = sprite1;
		uiSprite[1] = sprite2;
		uiSprite[2] = sprite3;
		uiSprite[3] = sprite4;
		uiSprite[4] = sprite5;
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each texture shows one fifth of the shared image. Slot k covers u from 0.2k to 0.2k+0.2, so
    /// tex4 (k = 3) shows 0.6 to 0.8.
    /// </summary>
    public void SetTex(RenderTexture tex)
    {
        uiText.ForEach(iter => iter.mainTexture = tex);
        tex1.uvRect = new Rect(0.0f, 0.0f, 0.2f, 1.0f);
        tex2.uvRect = new Rect(0.2f, 0.0f, 0.2f, 1.0f);
        tex3.uvRect = new Rect(0.4f, 0.0f, 0.2f, 1.0f);
        tex4.uvRect = new Rect(0.6f, 0.0f, 0.2f, 1.0f);
        tex5.uvRect = new Rect(0.8f, 0.0f, 0.2f, 1.0f);
    }
    /// <summary>
    /// Always walks all five slots and ignores entries beyond five. Slots past mondata.Count get an
    /// empty label and a hidden sweep sprite, but keep their earlier MapId, bAvail and shader.
    /// </summary>
    public void SetMonData(List<SMonGrpIdAndMapId> mondata)
    {
        for (int index = 0; index < 5; index++)
        {
            if (index < mondata.Count)
            {
                items[index].label.text = mondata[index].monName;
                Color color = Assets.GameLogic.GameDefines.QualityTextColor(mondata[index].monQuality);
                items[index].label.color = color;
                items[index].MapId = mondata[index].MapId;
                items[index].bAvail = mondata[index].bAvail;
                if(mondata[index].bAvail)
                {
                    uiText[index].material.shader = Shader.Find("Unlit/Transparent Colored (SoftClip)");
                }
                else
                {
                    uiText[index].material.shader = Shader.Find("DRAVEVAN/Grayed Texture (SoftClip)");
                }
				uiSprite[index].gameObject.SetActiveRecursively(mondata[index].bSweep);
            }
            else
            {
                items[index].label.text = string.Empty;
				uiSprite[index].gameObject.SetActiveRecursively(false);
            }
        }
    }
}
