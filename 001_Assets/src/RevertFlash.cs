/*
 * Switches a blinking alpha tween on a background sprite on or off. _flash skips calls that would
 * not change the state, and switching off restores the sprite to full opacity.
 */
using UnityEngine;

public class RevertFlash : MonoBehaviour {

	public UISprite _bg;
    public bool _flash; 

    public void Flash(bool flash)
    {
        if(flash)
        {
            if (!_flash)
            {
                _bg.GetComponent<TweenAlpha>().enabled = true;
                _flash = true;
            }
        }
        else
        {
            if (_flash)
            {
                _bg.GetComponent<TweenAlpha>().enabled = false;
                _flash = false;
                _bg.alpha = 1;
            }
        }
    }
}
