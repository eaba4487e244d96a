/*
 * Shows a boss model under AppearanceRoot. RefreshPanel clears the old children, builds a new
 * appearance, starts a one-shot "attack01" clip and rescales the root against the model's
 * ScaleFactor. Update waits until none of "attack01", "win" or "die" is playing, then starts the
 * looping "ready" clip once and clears the flag so it stops checking. PlayAnimation plays any
 * other named clip once on the same Animation, and DestroyBoss removes the model.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BabelModule;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;

public class BabelBossPanel : MonoBehaviour
{
    public GameObject AppearanceRoot;
    public UILabel NameLabel;
    private Animation _animation;
    float _currentTime = 0f;
    /// <summary>
    /// True only while a clip started by RefreshPanel is expected to end and Update has not yet
    /// switched to "ready".
    /// </summary>
    bool _haveAnimation = false;

    public void RefreshPanel(string newAppearance)
    {
        _currentTime = 0f;
        // A null or empty name leaves the current model and animation untouched; only the timer is
        // reset.
        if (!string.IsNullOrEmpty(newAppearance))
        {
            _animation = null;
            _haveAnimation = false;
            // DestroyImmediate makes the child count drop at once; with a deferred Destroy, child
            // 0 would still be there and this loop would not end.
            while (AppearanceRoot.transform.GetChildCount() > 0)
            {
                GameObject obj = AppearanceRoot.transform.GetChild(0).gameObject;
                DestroyImmediate(obj);
            }

            GameObject mod = Assets.Core.Module<CharacterManager>.Instance.CreateCharacterAppearance(
                AppearanceRoot.transform, newAppearance, true, 0);

            Transform r = mod.transform.Find("Appearance");
            if (r != null)
            {
                _animation = r.animation;
                if (_animation)
                {
                    _haveAnimation = true;
                    _animation["attack01"].wrapMode = WrapMode.Once;
                    _animation["ready"].wrapMode = WrapMode.Loop;
                    // Making "ready" the default clip means a plain Play() falls back to the idle
                    // loop.
                    _animation.clip = _animation["ready"].clip;
                    _animation.Play("attack01");
                }
            }


            DRAVEVANHelper.UnlitMaterial(mod);
            CharacterAppearance appearance = mod.GetComponent<CharacterAppearance>();
            if (appearance != null)
            {
                // Divides by the model's ScaleFactor to normalise its displayed size; for example,
                // a ScaleFactor of (2,2,2) gives a root scale of (50,50,50).
                AppearanceRoot.transform.localScale = new Vector3(100f / appearance.ScaleFactor.x,
                                                                  100f / appearance.ScaleFactor.y,
                                                                  100f / appearance.ScaleFactor.z);
            }
        }
    }

    void Update()
    {
        if (_haveAnimation)
        {
            if (!_animation.IsPlaying("attack01") && !_animation.IsPlaying("win") && !_animation.IsPlaying("die"))
            {
                _animation.Play("ready");
                _haveAnimation = false;
            }
        }
    }

    public void PlayAnimation(string name)
    {
        if (_animation)
        {
            // This does not set _haveAnimation, so Update returns to "ready" only while the flag
            // is still set from RefreshPanel, and it checks only the "attack01", "win" and "die"
            // clips.
            _animation[name].wrapMode = WrapMode.Once;
            _animation.clip = _animation["ready"].clip;
            _animation.Play(name);
        }
    }

    public void DestroyBoss()
    {
        // Uses the same immediate-destroy loop as RefreshPanel; _animation and _haveAnimation are
        // left as they were.
        while (AppearanceRoot.transform.GetChildCount() > 0)
        {
            GameObject obj = AppearanceRoot.transform.GetChild(0).gameObject;
            DestroyImmediate(obj);
        }
    }
}
