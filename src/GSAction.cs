/// <summary>
/// What GSController does once the player is signed in to the game service; the numbers are the
/// action indexes that LoginInWithAction takes.
/// </summary>
public enum GSAction
{
    Login,
    Leaderboard,
    Achievement,
    SaveGame,
    LoadSave
}
