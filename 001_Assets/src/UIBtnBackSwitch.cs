/*
 * Makes the first listed sprite show one background and the rest another, like a tab highlight.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBtnBackSwitch : MonoBehaviour {

    public string Atlas_BackgroundName;
    public string Other_BackgroundName;

    public List<UISprite> OtherUIsprite = new List<UISprite>();
    // Use this for initialization  

    void Start()
    {
        OtherUIsprite[0].spriteName = Atlas_BackgroundName;
    }

    void OnClick()
    {
		// On each click the first entry is set again, and entries from index 1 on get
		// Other_BackgroundName.
		OtherUIsprite[0].spriteName = Atlas_BackgroundName;

        for (int i = 1; i < OtherUIsprite.Count; i++)
        {
            OtherUIsprite[i].spriteName = Other_BackgroundName;
        }
        
        
    }





}
