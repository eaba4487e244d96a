/*
 * Tutorial hook for the tattoo step. When a UI event reports poped false, the current prompt is
 * _tattoo and the object is not scaled to zero on x, it shows a horizontal prompt to the right of
 * this object (offset 140) with the tattoo hint. Any event with poped true closes it.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.TeachingModule;

public class TattooController : TeachController
{
    public override void OnUIPoped(bool poped)
    {
        if (!poped)//打开
        {
            TeachingManager manager = Module<TeachingManager>.Instance;
            if (manager.Prompt == PromptType._tattoo)
            {
                if (gameObject.transform.localScale.x != 0)//开启
                {
                    Module<TeachingManager>.Instance.
                        showHorizonPrompt(gameObject,
                                            140,
                                            showMode._right,
                                            0,
                                            ArrowLocation.noSpecify);
                    manager.setHorizonText(Localization.GetString("teach_tattoo"));
                }
            }
        }
        else//关闭
        {
            Module<TeachingManager>.Instance.closeHorizonPrompt(gameObject);
        }
    }
}
