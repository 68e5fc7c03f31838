public enum PLAYSTATE
{
    NONE,
    INTROSTART,
    INTROEND,
    CUTSCENESTART,
    CUTSCENEEND,
    READY,
    PLAY,
    AFTERPLAY,
    FEEDBACK,
    END
}

public enum MENUSCREENS
{
    MAINMENU,
    CHALLENGES,
    CHALLENGEPOPUP,
    DRESSINGROOM,
    ENDLESSPOPUP,
    SETTINGS,
    CREDITS
}

public enum STORE_CATEGORY
{
    CLOTHES,
    HELMET,
    BAT,
    GUARDS
}

/// <summary>
/// CHALLENGES stays first: GameOverMenu writes the win text only for default(MATCH_TYPE).
/// </summary>
public enum MATCH_TYPE
{
    CHALLENGES,
    ENDLESS
}
