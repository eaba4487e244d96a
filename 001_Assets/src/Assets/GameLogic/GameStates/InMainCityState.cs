namespace Assets.GameLogic.GameStates
{
    /// <summary>
    /// The game state while the player is in the main city; StateManager names states by class.
    /// </summary>
    public class InMainCityState
    {
    }
}
