using UnityEngine;
using Assets.GameLogic.GameModules.ArmyGroupModule;

/// <summary>
/// List row for one guild; a tap makes it the highlighted guild of the guild screen.
/// </summary>
public class ArmyGroupItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel LeaderLabel;
    public UILabel CountLabel;
    public UISlicedSprite HLBg;

    public ArmyGroupInfo Info;

    public void ResetItem(ArmyGroupInfo info)
    {
        Info = info;
        HLBg.enabled = false;
        NameLabel.text = info.AGName;
        LevelLabel.text = info.AGLevel.ToString();
        LeaderLabel.text = info.LeaderName;
        CountLabel.text = info.MemberCount.ToString();
    }

    private void OnClick()
    {
        if (ArmyGroupUIView.Instance != null)
        {
            ArmyGroupUIView.Instance.CurrentAGItem = this;
            ArmyGroupUIView.Instance.HLAG();
        }
    }
}
