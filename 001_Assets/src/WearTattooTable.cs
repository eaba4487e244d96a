/*
 * Fills the worn-tattoo cells from an object array, numbering each cell by its position. If any
 * slot holds a tattoo while the tattoo teaching prompt is active, it advances the prompt and
 * points a horizontal prompt at TattooBagView's close button with localized text.
 */
using System;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.TeachingModule;
using CProto;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.BarrackCampModule;
using Assets.Core.Helper;

public class WearTattooTable : MonoBehaviour
{
    public WearTattooCell[] cells;

    public void InitialTable(PackObject[] objts)
    {
		bool have = false;
        for (int i = 0; i < cells.Length; ++i)
        {
            WearTattooCell cell = cells[i];
            // Index is set before Reset, because Reset uses it for the level limit and the
            // capacity check.
            cell.Index = i;
            if (objts != null)
            {
				// 纹身栏
                if (objts.Length > i)
                {
					PackObject obj = objts[i];
					if(obj != null)
						have = true;
					cell.Reset(obj);
				}
                else
                {
                    cell.Reset(null);
                }
			}
            else
            {
				// 没有纹身
                cell.Reset(null);
			}
        }

		if(have == true)
		{
			var teach_mgr = Module<TeachingManager>.Instance;
			if(teach_mgr.Prompt == PromptType._tattoo)
			{			
				teach_mgr.UpdatePrompt();
				// Searches TattooBagView's children for "btn_Close" to anchor the prompt.
				var to = DRAVEVANHelper.GetChildRecursively(TattooBagView.Instance.gameObject, "btn_Close");
				Module<TeachingManager>.Instance.showHorizonPrompt(to.gameObject, 130, showMode._left, 0, ArrowLocation.noSpecify);
				teach_mgr.setHorizonText(Localization.GetString("teach_close"));
			}
		}
	}
}
