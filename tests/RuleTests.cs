/*
 * Tests drive a game's Facebook menu through a shared fixture: StartGame sets up the game,
 * button.OnClick logs in, menu performs shares, invites and likes, and FacebookStandIn records
 * what was posted. Coins, PlayerPrefs and the log are then checked against the reward,
 * request-count, login and share-link rules.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Sets the level before logging in and sharing, so the share that follows is made at that
    /// level.
    /// </summary>
    void LogInAndShareAt(int level)
    {
        GlobalVariables.iCurrentLevel = level;
        button.OnClick();
        menu.ShareLevelComplete();
    }

    [Fact]
    public void FeedShareRewardsFollowSceneLevelAndUnlockFlags()
    {
        StartGame();
        PlayerPrefs.SetInt(GlobalVariables.shareunlocklevels[0], 1);
        LogInAndShareAt(4);
        // With the first unlock flag already set, a level 4 share unlocks every train and writes
        // the level, 4, into that flag, but pays no coins.
        Assert.Equal(GlobalVariables.iTotalTrainsAvalaiable, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
        Assert.Equal(4, PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0]));
        Assert.Equal(0, Coins);

        // A level 10 share still reports success but pays nothing.
        GlobalVariables.iCurrentLevel = 10;
        menu.ShareLevelComplete();
        Assert.Equal(0, Coins);
        Assert.Contains("showToast(Successfully shared..! )", log.ToString());

        // Two shares at level 11 pay 500 only once.
        GlobalVariables.iCurrentLevel = 11;
        menu.ShareLevelComplete();
        menu.ShareLevelComplete();
        Assert.Equal(500, Coins);

        // On the TrainSelection scene a share adds 5000 to the 500 already held, giving 5500. The
        // screen's coin text shows that total and its share popup is hidden.
        Application.LoadLevel("TrainSelection");
        TrainSelectionHandler screen = new GameObject("TrainSelection").AddComponent<TrainSelectionHandler>();
        screen.CoinText = new GameObject("Coins").AddComponent<TextMesh>();
        screen.SharePopup = new GameObject("SharePopup");
        menu.ShareLevelComplete();
        Assert.Equal(5500, Coins);
        Assert.Equal("5500", screen.CoinText.text);
        Assert.False(screen.SharePopup.activeSelf);
        // Each of the five share calls posted a feed link, whether or not it paid.
        Assert.Equal(5, FacebookStandIn.FeedLinks.Count);
    }

    [Fact]
    public void ShareDialogRewardsOnlyAboveTenUnlockedLevelsOnce()
    {
        StartGame();
        button.OnClick();
        // Exactly 10 unlocked levels pays nothing, while 11 pays 500 once across two invites.
        PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 10);
        menu.InviteShare();
        Assert.Equal(0, Coins);

        PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 11);
        menu.InviteShare();
        menu.InviteShare();
        Assert.Equal(500, Coins);
    }

    [Fact]
    public void RequestCountLeavesOutInvitesAndRemovedRequests()
    {
        // Five requests are queued and none count before login. After login, the two invites are
        // left out, which leaves three lives, and removing one of those gives 2. Removing an
        // invite changes nothing.
        FacebookStandIn.SendRequest("Life");
        FacebookStandIn.SendRequest("Invite");
        string removedInvite = FacebookStandIn.SendRequest("Invite");
        string removedLife = FacebookStandIn.SendRequest("Life");
        FacebookStandIn.SendRequest("Life");
        StartGame();
        Assert.Equal(0, menu.NoOfRequests);

        button.OnClick();
        FBMainMenu.RemovedRequestIDS.AddRange(new[] { removedInvite, removedLife });

        Assert.Equal(2, menu.NoOfRequests);
    }

    [Fact]
    public void LoginCancelledAndDestroyedMenuStayLoggedOut()
    {
        StartGame();
        // A cancelled login dialog leaves the player logged out and the first-time flag at 0.
        FacebookStandIn.CancelNextDialog = true;
        button.OnClick();
        Assert.False(FB.IsLoggedIn);
        Assert.Equal(0, PlayerPrefs.GetInt(FBMainMenu.FBLOGIN_FIRSTTIME));

        // With the menu destroyed, a click no longer logs in.
        UnityEngine.Object.Destroy(menu.gameObject);
        button.OnClick();
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void ShareLinksComeFromConfigElseBuiltIn()
    {
        StartGame();
        button.OnClick();
        Uri builtInIcon = menu.GAME_ICON_URL_URI;

        // A config with no shareLink falls back to the built-in link, and a urlFB2 attribute
        // replaces it. The photo stays the built-in icon either way.
        gameConfigs.mee.xmlDoc.LoadXml("<gameconfigs/>");
        menu.InviteShare();
        gameConfigs.mee.xmlDoc.LoadXml("<gameconfigs><shareLink urlFB2='http://share.example/other/'/></gameconfigs>");
        menu.InviteShare();

        Assert.Equal("https://play.google.com/store/apps/details?id=com.timuzsolutions.trainsimulator2016&referrer=fbTrainShare", FacebookStandIn.Shares[0].ContentURL.ToString());
        Assert.Equal("http://share.example/other/", FacebookStandIn.Shares[1].ContentURL.ToString());
        Assert.All(FacebookStandIn.Shares, share => Assert.Equal(builtInIcon, share.PhotoURL));
    }

    [Fact]
    public void ShareAfterLoginIsMadeOnceInviteOrNoneUnderPopups()
    {
        StartGame();
        // The flag is used up by the first click, so three clicks post only one feed link.
        FBMainMenu.IsShareOnLoggedIn = true;
        button.OnClick();
        button.OnClick();
        button.OnClick();
        Assert.Single(FacebookStandIn.FeedLinks);

        button.OnClick();
        button.InviteFbShare = true;
        FBMainMenu.IsShareOnLoggedIn = true;
        button.OnClick();
        Assert.Single(FacebookStandIn.Shares);

        button.InviteFbShare = false;
        // While either popup object exists, setting the flag and clicking posts nothing.
        foreach (string popup in new[] { "FBShareBeatedpopup", "Fact_share" })
        {
            GameObject shown = new GameObject(popup);
            button.OnClick();
            FBMainMenu.IsShareOnLoggedIn = true;
            button.OnClick();
            UnityEngine.Object.Destroy(shown);
        }
        Assert.Single(FacebookStandIn.FeedLinks);
    }

    [Fact]
    public void LikeWithoutIdLogsGraphError()
    {
        StartGame();
        button.OnClick();

        // An empty id logs a like error and records no like.
        menu.Like("");

        Assert.Contains("Error: Like error:", log.ToString());
        Assert.Empty(FacebookStandIn.Likes);
    }
}
