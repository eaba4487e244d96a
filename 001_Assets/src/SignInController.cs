/*
 * Tutorial hook for the sign-in step. When a UI event reports poped false, it shows a horizontal
 * prompt below this object for the _salary or _welfare prompt step. It skips this while
 * IsInDialogVirePrompted has been set true or the object is scaled to zero on x. Any event with
 * poped true closes the prompt.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.TeachingModule;

public class SignInController : TeachController
{
    /// <summary>
    /// Only the first instance to wake keeps the static reference; later ones do not replace it.
    /// </summary>
    public static SignInController Instance;
    private bool _isInDialogPrompted;

    private void Awake()
    {
        _isInDialogPrompted = false;

        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Write-only flag. While it is true, opening events show neither prompt; it is reset to false
    /// only in Awake or by setting it again.
    /// </summary>
    public bool IsInDialogVirePrompted
    {
        set { _isInDialogPrompted = value; }
    }

    public override void OnUIPoped(bool poped)
    {
        if (!poped)//打开
        {
            if (!_isInDialogPrompted)
            {

                TeachingManager manager = Module<TeachingManager>.Instance;
                if (manager.Prompt == PromptType._salary)
                {
                    if (gameObject.transform.localScale.x != 0)//开启
                    {
                        // The prompt sits below the object with a -80 offset; the _welfare branch
                        // differs only in its hint text.
                        Module<TeachingManager>.Instance.
                            showHorizonPrompt(gameObject,
                                                0,
                                                showMode._bottom,
                                                -80,
                                                ArrowLocation.noSpecify);
                        manager.setHorizonText(Localization.GetString("teach_signin_salary"));
                    }
                }
                if (manager.Prompt == PromptType._welfare)
                {
                    if (gameObject.transform.localScale.x != 0)//开启
                    {
                        Module<TeachingManager>.Instance.
                            showHorizonPrompt(gameObject,
                                                0,
                                                showMode._bottom,
                                                -80,
                                                ArrowLocation.noSpecify);
                        manager.setHorizonText(Localization.GetString("teach_signin_welfare"));
                    }
                }
            }
        }
        else//关闭
        {
            Module<TeachingManager>.Instance.closeHorizonPrompt(gameObject);
        }
    }
}
