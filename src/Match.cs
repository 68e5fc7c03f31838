/*
 * Serializable data-only classes: MatchData wraps a list of Match entries, each describing one
 * challenge's target, ball and wicket limits, rewards and star thresholds.
 */
using System.Collections.Generic;

[System.Serializable]
public class MatchData
{
    public List<Match> matches;
}

[System.Serializable]
public class Match
{
    public int id;
    public int target_score;
    public int total_balls;
    public int total_wickets;
    public int extra_balls;
    public int extra_wickets;
    public int need_4;
    public int need_6;
    public int reward_coins;
    public int need_item;
    public int reward_item;
    public int bonus_2;
    public int bonus_3;
    public int starting_score;
}
