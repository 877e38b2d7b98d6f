using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the component does, through FBMainMenu as the game joins it.</summary>
public class JobTests : GameTest
{
    const string ConfigLink = "http://share.example/fasttrainsimulator2018/fb2/";

    [Fact]
    public void StartWithLiveSessionLogsInAndIsKeptAcrossScenes()
    {
        // Logging in before StartGame stands for a session the SDK already holds when the game
        // starts; the empty callback ignores the result.
        FB.LogInWithReadPermissions(new[] { "public_profile" }, result => { });
        FacebookStandIn.SendRequest("Life");

        StartGame();

        // Exactly one event, true, is expected: the game finds the live session without any click.
        Assert.Equal(new[] { true }, loggedInEvents);
        Assert.Equal("1", PushNotificator.Tags["FB"]);
        Assert.Equal(1, menu.NoOfRequests);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // LoadLevel destroys every object that DontDestroyOnLoad did not keep, so the menu still
        // testing true shows it was kept.
        Application.LoadLevel("Level1");
        Assert.True(menu);
        Assert.Same(menu, FBMainMenu.Instance);
    }

    [Fact]
    public void ButtonLogsInThenOut()
    {
        StartGame();

        button.OnClick();
        Assert.True(FB.IsLoggedIn);
        Assert.True(gameConfigs.IsFBLoggedIn);
        Assert.Equal(1, PlayerPrefs.GetInt(FBMainMenu.FBLOGIN_FIRSTTIME));
        Assert.Equal("1", PushNotificator.Tags["FB"]);

        // The second click logs out; the events read false at start with no session, true on
        // login, then false on logout.
        button.OnClick();
        Assert.False(FB.IsLoggedIn);
        Assert.False(gameConfigs.IsFBLoggedIn);
        Assert.Equal(new[] { false, true, false }, loggedInEvents);
    }

    [Fact]
    public void AppRequestsAreCountedAfterLogin()
    {
        FacebookStandIn.SendRequest("Life");
        FacebookStandIn.SendRequest("Invite");
        FacebookStandIn.SendRequest(null);
        StartGame();

        button.OnClick();

        Assert.Equal(2, menu.NoOfRequests);
    }

    [Fact]
    public void LevelShareAsksForPublishThenPostsOnFeed()
    {
        StartGame();
        button.OnClick();
        GlobalVariables.iCurrentLevel = 11;

        menu.ShareLevelComplete();

        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        string link = Assert.Single(FacebookStandIn.FeedLinks);
        // The message is percent-escaped: a space becomes %20, ! becomes %21 and a comma becomes
        // %2C.
        Assert.Equal(ConfigLink + "index.php?id=Train%20Simulator%202016&msg=Yes%21%20I%20cleared%20Level%2011%20in%20Fast%20Train%20simulator%202018%2C%20Play%20for%20free%20and%20see%20how%20you%20measure%20up%21", link);
        Assert.Equal(500, Coins);
        Assert.Equal("1", PushNotificator.Tags["FBShapi"]);
    }

    [Fact]
    public void RefusedPublishFallsBackToShareDialog()
    {
        StartGame();
        button.OnClick();
        GlobalVariables.iCurrentLevel = 11;
        PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 11);
        // Only the next dialog is cancelled, here the publish login, so no feed post is made and
        // the share dialog that follows goes through.
        FacebookStandIn.CancelNextDialog = true;

        menu.ShareLevelComplete();

        Assert.Empty(FacebookStandIn.FeedLinks);
        FacebookStandIn.Share share = Assert.Single(FacebookStandIn.Shares);
        Assert.Equal(ConfigLink, share.ContentURL.ToString());
        Assert.StartsWith("Yes! I cleared Level 11", share.Description);
        Assert.Equal(500, Coins);
        Assert.Equal("1", PushNotificator.Tags["FBSh"]);
    }

    [Fact]
    public void InviteShareUsesShareDialog()
    {
        StartGame();
        button.OnClick();
        PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 11);
        // The first invite's dialog is cancelled: nothing is shared, no coins are given and no tag
        // is set; the second call then succeeds.
        FacebookStandIn.CancelNextDialog = true;
        menu.InviteShare();
        Assert.Empty(FacebookStandIn.Shares);
        Assert.Equal(0, Coins);
        Assert.False(PushNotificator.Tags.ContainsKey("FBSh"));

        menu.InviteShare();

        FacebookStandIn.Share share = Assert.Single(FacebookStandIn.Shares);
        Assert.Equal(ConfigLink, share.ContentURL.ToString());
        Assert.Equal("http://share.example/fasttrainsimulator2018/icon.png", share.PhotoURL.ToString());
        Assert.Equal(FBMainMenu.GAME_CAPTION, share.Title);
        Assert.Equal("1", PushNotificator.Tags["FBSh"]);
    }

    [Fact]
    public void ShareAskedBeforeLoginIsMadeAfterIt()
    {
        StartGame();
        // A share asked for while logged out is held by this flag until the login completes.
        FBMainMenu.IsShareOnLoggedIn = true;

        button.OnClick();

        Assert.Single(FacebookStandIn.FeedLinks);
        Assert.False(FBMainMenu.IsShareOnLoggedIn);
    }

    [Fact]
    public void LikePostsOnGraphAndOpensPage()
    {
        StartGame();
        button.OnClick();

        menu.Like("204");
        FBMainMenu.LikeONFB();

        Assert.Equal(new[] { "204" }, FacebookStandIn.Likes);
        Assert.Contains("OpenURL: fb://page/000000000000000", log.ToString());
    }

    [Fact]
    public void ScreenshotIsPostedAsPng()
    {
        StartGame();
        button.OnClick();

        menu.TakeScreenshot();

        FacebookStandIn.Photo photo = Assert.Single(FacebookStandIn.Photos);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, photo.Image.Take(4));
        Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 1, 224 }, photo.Image.Skip(16).Take(8));
        Assert.Contains("3 stars", photo.Message);
        Assert.Equal("1", PushNotificator.Tags["FBShapi"]);
    }

    [Fact]
    public void AndroidSharesCallThePlugIn()
    {
        StartGame();

        menu.WhatsappShare("info", "url");
        menu.TwitterShare("info", "url");
        menu.FBMessangerShare("info", "url");

        foreach (string method in new[] { "WhatsAppShare", "shareTwitter", "shareFBMessenger" })
        {
            Assert.Contains("com.bribevia.moregames.webViewClass." + method + "(info\nurl)", log.ToString());
        }
    }

    [Fact]
    public void NoInternetWithoutNetwork()
    {
        // Starting true lets the test see the check turn it false.
        FBMainMenu.IsInternetON = true;
        StartGame();

        // The check runs on its own thread.
        System.Threading.SpinWait.SpinUntil(() => !FBMainMenu.IsInternetON, 5000);
        Assert.False(FBMainMenu.IsInternetON);
        Assert.False(FBMainMenu.HasInternetConnection());
    }

    [Fact]
    public void GamePausesWhileFacebookDialogIsOpen()
    {
        StartGame();
        float pausedScale = -1;
        // DialogOpened fires inside ShowDialog between the two onHideUnity calls, so it reads the
        // time scale while the dialog is open: 0 then, and 1 again after.
        FacebookStandIn.DialogOpened += () => pausedScale = Time.timeScale;

        button.OnClick();

        Assert.Equal(0, pausedScale);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackKeyClosesOpenPopup()
    {
        StartGame();
        // With no handler on CloseFBPopupEvent, the back key closes nothing and returns false.
        Assert.False(FBMainMenu.OnEscape());

        int closed = 0;
        FBMainMenu.CloseFBPopup close = () => closed++;
        FBMainMenu.CloseFBPopupEvent += close;
        try
        {
            Assert.True(FBMainMenu.OnEscape());
            Assert.Equal(1, closed);
        }
        finally
        {
            // The event is static, so the handler is removed even when an assertion fails, keeping
            // it out of later tests.
            FBMainMenu.CloseFBPopupEvent -= close;
        }
    }
}
