/*
 * Tutorial hook that runs on UI events. When poped is false, the current prompt is the _weixin
 * step and the object is not scaled to zero on x, it shows a horizontal prompt to the left of this
 * object (offset 180) with the click hint. Any event with poped true closes that prompt.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.TeachingModule;

public class SettingController : TeachController
{
    public override void OnUIPoped(bool poped)
    {
        if (!poped)//打开
        {
            TeachingManager manager = Module<TeachingManager>.Instance;
            if (manager.Prompt == PromptType._weixin)
            {
                if (gameObject.transform.localScale.x != 0)//开启
                {
                    Module<TeachingManager>.Instance.
                        showHorizonPrompt(gameObject,
                                            180,
                                            showMode._left,
                                            0,
                                            ArrowLocation.noSpecify);
                    manager.setHorizonText(Localization.GetString("teach_click"));
                }
            }
        }
        else//关闭
        {
            Module<TeachingManager>.Instance.closeHorizonPrompt(gameObject);
        }
    }
}
