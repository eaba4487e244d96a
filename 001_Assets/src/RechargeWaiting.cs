/*
 * Animates a localized "buying" label with one to three trailing dots that grow and shrink every
 * 0.3 seconds while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using Assets.Core;

public class RechargeWaiting : MonoBehaviour 
{
    public UILabel Label;
    private int _flashIndex;
    private int _flashDirection = 1;
    void OnEnable()
    {
        PlayAnimation();
    }

    void PlayAnimation()
    {
        // Started by name so OnDisable's StopCoroutine("FlashText") can stop it.
        StartCoroutine("FlashText");
    }
    IEnumerator FlashText()
    {
        // Only the index resets; the direction carries over from the previous run. Starting from 0
        // and going up, the dot counts run 1, 2, 3, 3, 2, 1, 1, 2 and so on.
        _flashIndex = 0;
        while (true)
        {
            _flashIndex += _flashDirection;
            if (_flashDirection == 1 && _flashIndex > 3)
            {
                _flashIndex = 3;
                _flashDirection = -1;
            }
            if (_flashDirection == -1 && _flashIndex < 1)
            {
                _flashIndex = 1;
                _flashDirection = 1;
            }
            RefreshText(_flashIndex);
            yield return new WaitForSeconds(0.3f);
        }
    }
    void OnDisable()
    {
        StopCoroutine("FlashText");
    }
    void Update()
    {
    }


    void RefreshText(int index)
    {
        Label.text = Localization.GetString("buying");
        for (int i = 0; i < index; ++i)
        {
            Label.text = Label.text + ".";
        }
    }
}
