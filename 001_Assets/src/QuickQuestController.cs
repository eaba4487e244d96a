using Assets.GameLogic.GameModules.QuestModule;

/// <summary>
/// The quick quest entry: the quest the player tracks.
/// </summary>
public class QuickQuestController
{
    private static QuickQuestController _instance;

    public static QuickQuestController Instance
    {
        get { return _instance ?? (_instance = new QuickQuestController()); }
    }

    public Quest CurrentQuest { get; set; }
}
