/*
 * Holds one static flag for the login state, shared program-wide.
 */
namespace Assets.GameLogic.GameStates
{
    public class LoginState
    {
        public static bool bShowAccountLogin;
    }
}
