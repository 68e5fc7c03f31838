/// <summary>
/// Trigger names of the in-game menu's animator.
/// </summary>
public static class GameAnimations
{
    /// <summary>
    /// Each value must equal a trigger parameter's name in the animator, case included; Unity only
    /// warns about an unknown name.
    /// </summary>
    public const string TRIGGER_INTRO = "Intro";
    public const string TRIGGER_IntroOut = "IntroOut";
    public const string TRIGGER_Hit1 = "Hit1";
    public const string TRIGGER_Hit2 = "Hit2";
    public const string TRIGGER_Hit3 = "Hit3";
    public const string TRIGGER_Hit4 = "Hit4";
    public const string TRIGGER_Hit6 = "Hit6";
    public const string TRIGGER_Out = "Out";
    public const string TRIGGER_WicketIn = "WicketIn";
    public const string TRIGGER_WicketOut = "WicketOut";
    public const string TRIGGER_LastWicketOut = "LastWicketOut";
    public const string TRIGGER_PanelOut = "PanelOut";
    public const string TRIGGER_WinIn = "WinIn";
    public const string TRIGGER_LoseIn = "LoseIn";
    public const string TRIGGER_EndlessNewScore = "EndlessNewScore";
    public const string TRIGGER_EndlessNormalScore = "EndlessNormalScore";
}
