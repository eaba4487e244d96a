/*
 * Base for tutorial hooks. Start subscribes OnUIPoped to both the main UI pop event and the main
 * button finish event, keeping the delegate instances so OnDestroy can unsubscribe them.
 * Subclasses override OnUIPoped, which does nothing here.
 */
using UnityEngine;

public class TeachController : MonoBehaviour
{
    private MainUI.PopedUI _popedUIEvent;
    private MainButtonController.FinishOpenFunction _FinishEvent;


    void Start()
    {
        _popedUIEvent = new MainUI.PopedUI(OnUIPoped);
        MainUI.Instance.PopedUIEvent += _popedUIEvent;

        _FinishEvent = new MainButtonController.FinishOpenFunction(OnUIPoped);
        MainButtonController.Instance.FinishEvent += _FinishEvent;
    }

    void OnDestroy()
    {
        MainUI.Instance.PopedUIEvent -= _popedUIEvent;
        MainButtonController.Instance.FinishEvent -= _FinishEvent;
    }

    public virtual void OnUIPoped(bool poped) { ;} 
}
