/*
 * Checks the saved progress held by Data. Challenges open in turn once enough stars are earned,
 * wins and AddCoins pay coins that buy store items, and the endless best score is kept, and all of
 * it is still there after Host.Reset.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the player's progress that the menu and the matches rest on.
/// </summary>
public class DataControllerTests : Play
{
    [Fact]
    public void ChallengesUnlockInTurnWhileTheStarsReachTheirNeed()
    {
        Assert.True(Data.ChallengeUnlocked(0));
        Assert.False(Data.ChallengeUnlocked(1));
        Assert.True(Data.GetCurrentUnlockedRow(0));
        // Indexes past either end give null instead of throwing.
        Assert.Null(Data.GetMatchData(10));
        Assert.Null(Data.GetCompletedMatch(-1));

        // The first win of challenge 0 returns the 50 coins it adds and moves the open row from 0
        // to 1.
        Assert.Equal(50, Data.SetMatchSaveData(0, true, true, false, 1));
        Assert.Equal("50", Data.GetCoinsString());
        Assert.True(Data.ChallengeUnlocked(1));
        Assert.False(Data.GetCurrentUnlockedRow(0));
        Assert.True(Data.GetCurrentUnlockedRow(1));
        Assert.False(Data.ChallengeUnlocked(2));

        // Challenge 4 needs 4 stars: its turn has come, but 3 stars in all keep it shut.
        Data.SetMatchSaveData(1, true, true, false, 1);
        Data.SetMatchSaveData(2, true, true, false, 1);
        Assert.True(Data.GetCompletedMatch(3).is_unlocked);
        Assert.False(Data.ChallengeUnlocked(3));

        // A replay keeps the best stars.
        Data.SetMatchSaveData(0, true, true, false, 3);
        Data.SetMatchSaveData(0, true, true, false, 2);
        Assert.Equal(3, Data.GetCompletedMatch(0).stars);
        // Bails add up the best stars: 3 for challenge 0 and 1 each for challenges 1 and 2 make 5,
        // enough for challenge 4's need of 4.
        Assert.Equal("5", Data.GetBailsString());
        Assert.True(Data.ChallengeUnlocked(3));
    }

    [Fact]
    public void CoinsBuyOnlyWhatCoinsMayBuyAndOwnedItemsAreFree()
    {
        Assert.False(Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.HELMET, 1));
        Data.AddCoins(100);
        // Helmet 1 costs 80 here, so 100 coins leave 20, which is too few for helmet 2.
        Assert.True(Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.HELMET, 1));
        Assert.Equal("20", Data.GetCoinsString());
        Assert.Equal(1, Data.GetSelectedHelmet());
        Assert.Equal("Materials/HELMET/1", Data.GetSelectedMaterial(STORE_CATEGORY.HELMET).name);
        Assert.False(Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.HELMET, 2));
        Assert.True(Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.HELMET, 0));
        Assert.Equal("20", Data.GetCoinsString());
        Assert.Null(Data.GetMaterial(STORE_CATEGORY.BAT, 3));

        Data.AddCoins(1000);
        // Clothes 6 stays unbought and unselected even with 1020 coins, and no coins are taken.
        Assert.False(Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.CLOTHES, 6));
        Assert.False(Data.IsItemPurchased());
        Assert.Equal("1020", Data.GetCoinsString());
        Assert.Equal(0, Data.GetSelectedClothes());
    }

    [Fact]
    public void EndlessKeepsTheBestAndProgressLastsToTheNextRun()
    {
        // Each call returns the best before it, so 0 comes first, then 10 stays the best over 5.
        Assert.Equal(0, Data.SetEndlessScore(10));
        Assert.Equal(10, Data.SetEndlessScore(5));
        Data.SetMatchSaveData(0, true, true, false, 2);
        Data.AddCoins(30);
        Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.GUARDS, 1);

        Host.Reset();
        // Passing 0 reads the saved best without lowering it.
        Assert.Equal(10, Data.SetEndlessScore(0));
        Assert.Equal("2", Data.GetBailsString());
        Assert.True(Data.ChallengeUnlocked(1));
        Assert.Equal(1, Data.GetSelectedGuards());
        Assert.Equal("20", Data.GetCoinsString());
    }
}
