/*
 * Points the tutorial's horizontal prompt at this object. OnUIPoped overrides the TeachController
 * hook. When passed false on the activity tutorial step, it shows the prompt with the activity
 * text. When passed true, it closes the prompt. Awake stores the first instance in Instance.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.Core;

public class ActivityController : TeachController
{
    public static ActivityController Instance;
	
	
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
	
	private void Update()
    {
		
	}
	
	public override void OnUIPoped(bool poped)
    {
		
        if (poped == false)
        {
            TeachingManager manager = TeachingManager.Instance;
			
            if (manager.Prompt == PromptType._activity)
            {
                // A zero x scale counts as hidden, so no prompt is attached then.
                if (gameObject.transform.localScale.x != 0)
                {
                    TeachingManager.Instance.showHorizonPrompt(gameObject, 0, showMode._bottom, -80, ArrowLocation.noSpecify);
                    manager.setHorizonText(Localization.GetString("teach_activity"));
                }
            }            
        }
        else
        {
            TeachingManager.Instance.closeHorizonPrompt(gameObject);
        }
    }
	
}
