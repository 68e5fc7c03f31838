using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data, read from Resources (matches.json, store.json), and the player's progress and coins,
/// kept in PlayerPrefs so that they last from one run to the next.
/// </summary>
public class DataController : SingleTon<DataController>
{
    MatchData matchData;
    SaveData saveData;
    int coins;

    int activeMatchIndex;
    MATCH_TYPE activeMatchType;
    bool moveToChallenges;
    int winsInSession;
    int matchesThisSession;

    void Awake()
    {
        matchData = JsonUtility.FromJson<MatchData>(Resources.Load<TextAsset>("matches").text);
        string saved = PlayerPrefs.GetString(Const.SAVE_DATA, string.Empty);
        if (saved != string.Empty)
        {
            saveData = JsonUtility.FromJson<SaveData>(saved);
        }
        else
        {
            // A new player: the first challenge unlocked, the store as it ships, its free items owned.
            saveData = new SaveData
            {
                challenges = new List<ChallengeItemSaveData>(),
                storeData = JsonUtility.FromJson<Store>(Resources.Load<TextAsset>("store").text)
            };
            for (int i = 0; i < matchData.matches.Count; i++)
            {
                saveData.challenges.Add(new ChallengeItemSaveData { is_unlocked = i == 0 });
            }
        }
        coins = PlayerPrefs.GetInt(Const.COINS, 0);
    }

    #region Challenges
    public int GetTotalMatches()
    {
        return matchData.matches.Count;
    }

    /// <summary>
    /// Null for an index outside the list.
    /// </summary>
    public Match GetMatchData(int index)
    {
        if (index < 0 || index >= matchData.matches.Count)
        {
            return null;
        }
        return matchData.matches[index];
    }

    public void SetActiveMatchIndex(int index)
    {
        activeMatchIndex = index;
    }

    /// <summary>
    /// Never null: an index past either end gives the nearest challenge.
    /// </summary>
    public Match GetActiveMatch()
    {
        return matchData.matches[Mathf.Clamp(activeMatchIndex, 0, matchData.matches.Count - 1)];
    }

    public void SetActiveMatchType(MATCH_TYPE type)
    {
        activeMatchType = type;
    }

    public MATCH_TYPE GetActiveMatchType()
    {
        return activeMatchType;
    }

    /// <summary>
    /// The saved record of a challenge, null for an index outside the list.
    /// </summary>
    public ChallengeItemSaveData GetCompletedMatch(int index)
    {
        if (index < 0 || index >= saveData.challenges.Count)
        {
            return null;
        }
        return saveData.challenges[index];
    }

    /// <summary>
    /// A challenge opens once the one before is won (the first is open from the start), while the stars
    /// won in all reach its need_item.
    /// </summary>
    public bool ChallengeUnlocked(int index)
    {
        ChallengeItemSaveData data = GetCompletedMatch(index);
        return data != null && data.is_unlocked && GetTotalStars() >= GetMatchData(index).need_item;
    }

    /// <summary>
    /// True for the newest unlocked challenge, the one not yet won.
    /// </summary>
    public bool GetCurrentUnlockedRow(int index)
    {
        return ChallengeUnlocked(index) && !GetCompletedMatch(index).score_reached;
    }

    public string GetRewardValueForMatch(int index)
    {
        return string.Empty + GetMatchData(index).reward_coins;
    }

    public string GetBailsString()
    {
        return string.Empty + GetTotalStars();
    }

    int GetTotalStars()
    {
        int stars = 0;
        foreach (ChallengeItemSaveData data in saveData.challenges)
        {
            stars += data.stars;
        }
        return stars;
    }

    /// <summary>
    /// A won challenge keeps its best stars and flags, unlocks the next and pays its reward. Returns the
    /// coins given.
    /// </summary>
    public int SetMatchSaveData(int index, bool won, bool noWicketLost, bool bonusWon, int stars)
    {
        ChallengeItemSaveData data = GetCompletedMatch(index);
        int reward = 0;
        if (won && data != null)
        {
            data.score_reached = true;
            data.wicket_bonus_reached |= noWicketLost;
            data.score_bonus_reached |= bonusWon;
            data.stars = Mathf.Max(data.stars, stars);
            ChallengeItemSaveData next = GetCompletedMatch(index + 1);
            if (next != null)
            {
                next.is_unlocked = true;
            }
            reward = GetMatchData(index).reward_coins;
            coins += reward;
        }
        SaveGame();
        return reward;
    }

    /// <summary>
    /// Keeps the best endless score and returns the best before this one.
    /// </summary>
    public int SetEndlessScore(int score)
    {
        int best = saveData.endlessHighScore;
        if (score > best)
        {
            saveData.endlessHighScore = score;
            SaveGame();
        }
        return best;
    }
    #endregion Challenges

    #region Coins
    public string GetCoinsString()
    {
        return string.Empty + coins;
    }

    public void AddCoins(int value)
    {
        coins += value;
        SaveGame();
    }
    #endregion Coins

    #region Store
    public int GetSelectedClothes()
    {
        return saveData.storeData.selected_cloth;
    }

    public int GetSelectedHelmet()
    {
        return saveData.storeData.selected_helmet;
    }

    public int GetSelectedBats()
    {
        return saveData.storeData.selected_bat;
    }

    public int GetSelectedGuards()
    {
        return saveData.storeData.selected_guard;
    }

    /// <summary>
    /// Each item's own material, null for an item that does not exist.
    /// </summary>
    public Material GetMaterial(STORE_CATEGORY cat, int index)
    {
        if (GetStoreItem(cat, index) == null)
        {
            return null;
        }
        return Resources.Load<Material>("Materials/" + cat + "/" + index);
    }

    public Material GetSelectedMaterial(STORE_CATEGORY cat)
    {
        switch (cat)
        {
            case STORE_CATEGORY.CLOTHES:
                return GetMaterial(cat, GetSelectedClothes());
            case STORE_CATEGORY.HELMET:
                return GetMaterial(cat, GetSelectedHelmet());
            case STORE_CATEGORY.BAT:
                return GetMaterial(cat, GetSelectedBats());
            default:
                return GetMaterial(cat, GetSelectedGuards());
        }
    }

    public string GetStoreItemCost(STORE_CATEGORY cat, int index)
    {
        return string.Empty + GetStoreItem(cat, index).price;
    }

    public bool IsItemPurchased(STORE_CATEGORY cat, int index)
    {
        return GetStoreItem(cat, index).purchased;
    }

    /// <summary>
    /// An owned item is selected. One not owned is bought with coins when there are enough, unless only
    /// real cash buys it. True when the item is now selected.
    /// </summary>
    public bool PurchaseOrSelectStoreItem(STORE_CATEGORY cat, int index)
    {
        StoreItem item = GetStoreItem(cat, index);
        if (item == null)
        {
            return false;
        }
        if (!item.purchased)
        {
            if (item.only_real_cash_purchase || coins < item.price)
            {
                return false;
            }
            coins -= item.price;
            item.purchased = true;
        }
        switch (cat)
        {
            case STORE_CATEGORY.CLOTHES:
                saveData.storeData.selected_cloth = index;
                break;
            case STORE_CATEGORY.HELMET:
                saveData.storeData.selected_helmet = index;
                break;
            case STORE_CATEGORY.BAT:
                saveData.storeData.selected_bat = index;
                break;
            case STORE_CATEGORY.GUARDS:
                saveData.storeData.selected_guard = index;
                break;
        }
        SaveGame();
        return true;
    }

    /// <summary>
    /// Whether the jersey sold for real cash is owned.
    /// </summary>
    public bool IsItemPurchased()
    {
        return GetInAppItem().purchased;
    }

    /// <summary>
    /// The real-cash jersey's price, as the store shows it.
    /// </summary>
    public string GetPurchaseItemCost()
    {
        return GetInAppItem().play_store_purchase_value;
    }

    /// <summary>
    /// Records the real-cash jersey as owned, once the billing service answers paid.
    /// </summary>
    public void SetItemPurchased()
    {
        GetInAppItem().purchased = true;
        SaveGame();
    }

    StoreItem GetInAppItem()
    {
        return saveData.storeData.clothes.Find(item => item.only_real_cash_purchase);
    }

    StoreItem GetStoreItem(STORE_CATEGORY cat, int index)
    {
        List<StoreItem> items;
        switch (cat)
        {
            case STORE_CATEGORY.CLOTHES:
                items = saveData.storeData.clothes;
                break;
            case STORE_CATEGORY.HELMET:
                items = saveData.storeData.helmets;
                break;
            case STORE_CATEGORY.BAT:
                items = saveData.storeData.bats;
                break;
            default:
                items = saveData.storeData.guards;
                break;
        }
        if (index < 0 || index >= items.Count)
        {
            return null;
        }
        return items[index];
    }
    #endregion Store

    #region Session
    /// <summary>
    /// The menu opens once on the challenges when this is set.
    /// </summary>
    public void MoveToChallenges(bool value)
    {
        moveToChallenges = value;
    }

    public bool ShouldMoveToChallenges()
    {
        return moveToChallenges;
    }

    public void AddWinsInSession()
    {
        winsInSession++;
    }

    public void AddMatchesThisSession()
    {
        matchesThisSession++;
    }

    public void SaveGame()
    {
        PlayerPrefs.SetString(Const.SAVE_DATA, JsonUtility.ToJson(saveData));
        PlayerPrefs.SetInt(Const.COINS, coins);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The back key on the main menu quits the game.
    /// </summary>
    public void ShowQuitPopup()
    {
        Application.Quit();
    }
    #endregion Session
}
