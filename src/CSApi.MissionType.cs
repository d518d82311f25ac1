public partial class CSApi
{
    /// <summary>
    /// Server mission ids (Task.missionID) of the games-played missions that friendly matches count
    /// towards: the ids MissionSlot sends to the friendly page.
    /// </summary>
    public enum MissionType
    {
        GamesEverSporting = 4,
        GamesEverFact = 21,
        GamesEverWebGame = 22,
        GamesEverFriendly = 23,
    }
}
