/*
 * Serializable save and recording records: SaveData groups per-challenge progress, store state and
 * the endless high score, while DataRecorder holds the per-ball DataRecorderItem list that
 * MatchController fills and serialises with JsonUtility.
 */
using System.Collections.Generic;

[System.Serializable]
public class ChallengeItemSaveData
{
    public bool is_unlocked;
    public bool score_reached;
    public bool score_bonus_reached;
    public bool wicket_bonus_reached;
    public int stars;
}

[System.Serializable]
public class SaveData
{
    public List<ChallengeItemSaveData> challenges;
    public Store storeData;
    public int endlessHighScore;
}

[System.Serializable]
public class DataRecorderItem
{
    public float timerValue;
    public int scoreScored;
    public bool isOut;
}

[System.Serializable]
public class DataRecorder
{
    public List<DataRecorderItem> records;
}
