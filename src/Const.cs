/// <summary>
/// Scene names, PlayerPrefs keys and the texts that several screens share.
/// </summary>
public static class Const
{
    public const string MENUSCENE = "Menu";
    public const string GAMESCENE = "Game";

    public const string ACTIVE_MATCH_INDEX = "ActiveMatchIndex";
    public const string TUTORIAL_SHOWN = "TutorialShown";
    public const string MUSIC_VALUE = "MusicValue";
    public const string EFFECTS_VALUE = "EffectsValue";
    public const string SAVE_DATA = "SaveData";
    public const string COINS = "Coins";

    /// <summary>
    /// {0} is the balls.
    /// </summary>
    public const string challengeDetailMessage = "Reach the target in {0} balls";

    /// <summary>
    /// {0} is the balls and {1} the wickets.
    /// </summary>
    public const string challengeDetailMessageExtended = "Reach the target in {0} balls with {1} wickets";
}
