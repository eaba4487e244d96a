namespace Assets.GameLogic.GameModules.BenefitModule
{
    /// <summary>
    /// The daily benefits. Welfare is open while the welfare reward has uses left today; the welfare
    /// box is offered on the sign-in screen.
    /// </summary>
    public class BenefitModule
    {
        private int _welfareTimes;
        private bool _openWelfareBox;

        public bool CheckWelfareOpen()
        {
            return _welfareTimes > 0;
        }

        public void OpenWelfareBox()
        {
            _openWelfareBox = true;
            MainUI.Instance.ShowUIBlock("SignIn");
        }
    }
}
