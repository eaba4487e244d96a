namespace Assets.GameLogic.GameModules.Account
{
    /// <summary>
    /// The account the player signed in with: its name and whether it is a temporary (guest) one.
    /// </summary>
    public class GameAccount
    {
        public string AccountName = string.Empty;
        public bool Temp;
    }

    /// <summary>
    /// Keeps the current account; it is blank until a sign-in fills it.
    /// </summary>
    public class AccountManager
    {
        public GameAccount CurrentAccount { get; set; }

        public AccountManager()
        {
            CurrentAccount = new GameAccount();
        }
    }
}
