/*
 * Holds the tutorial's current prompt kind and a flag, and manages one horizontal prompt label at
 * a time. showHorizonPrompt first removes any earlier prompt, then creates a label object under
 * the target. setHorizonText fills that label, and closeHorizonPrompt destroys it.
 */
using Assets.Core;
using UnityEngine;

namespace Assets.GameLogic.GameModules.TeachingModule
{
    public enum PromptType
    {
        _none,
        _weixin,
        _salary,
        _welfare,
        _forge,
        _bag,
        _barrack,
        _activity,
        _tactics,
        _formation,
        _tattoo,
        _assemble,
        _elite,
    }

    public enum ArrowLocation
    {
        noSpecify,
    }

    public enum showMode
    {
        _left,
        _right,
        _bottom,
    }

    /// <summary>
    /// The tutorial's current prompt, and the hint arrow shown beside the object to tap next.
    /// </summary>
    public class TeachingManager
    {
        private GameObject _horizonPrompt;

        public static TeachingManager Instance
        {
            get { return Module<TeachingManager>.Instance; }
        }

        public PromptType Prompt { get; set; }

        public bool CheckBlackUI { get; set; }

        public void showHorizonPrompt(GameObject target, int offsetX, showMode mode, int offsetY = 0, ArrowLocation arrow = ArrowLocation.noSpecify)
        {
            if (target == null)
            {
                return;
            }
            closeHorizonPrompt(null);
            _horizonPrompt = new GameObject("HorizonPrompt");
            _horizonPrompt.transform.parent = target.transform;
            // Only _left negates offsetX, so _right and _bottom both place the label at +offsetX.
            // With offsetX 40, _left gives x -40 and the other modes give x 40; offsetY is used
            // unchanged and z is 0.
            _horizonPrompt.transform.localPosition = new Vector3(mode == showMode._left ? -offsetX : offsetX, offsetY, 0);
            _horizonPrompt.AddComponent<UILabel>();
        }

        public void setHorizonText(string text)
        {
            if (_horizonPrompt != null)
            {
                _horizonPrompt.GetComponent<UILabel>().text = text;
            }
        }

        public void closeHorizonPrompt(GameObject target)
        {
            // A null target closes the prompt wherever it is. A non-null target closes it only
            // when the prompt is a child of that target, so closing from an unrelated object
            // leaves it shown.
            if (_horizonPrompt != null && (target == null || _horizonPrompt.transform.parent == target.transform))
            {
                Object.Destroy(_horizonPrompt);
                _horizonPrompt = null;
            }
        }

        public void UpdatePrompt()
        {
            // Resets to _none whatever the prompt was before.
            Prompt = PromptType._none;
        }
    }
}
