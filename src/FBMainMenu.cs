/*
 * Connects the game to the Facebook SDK for Unity. Awake initializes the SDK, and the login
 * button's event logs the player in or out; after each login the code fetches pending app requests
 * and, if asked to, runs a share. ApiShare posts straight to the feed when publish_actions is
 * granted; otherwise it asks for that permission and falls back to the share dialog in
 * ShareLevelCompleteNormal. Share callbacks pay coins or unlock trains through PlayerPrefs,
 * reading level and reward values from GlobalVariables and gameConfigs. Static lists and events
 * let other scripts read request state and react to login and popup changes, and Instance finds or
 * creates the single component.
 */
using UnityEngine;
using System;
using System.Net;
using Facebook.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

public class FBMainMenu : MonoBehaviour
{

    public const string GAME_NAME = "Train Simulator";
    public const string GAME_CAPTION = "I'm Playing Fast Train simulator 2018";
    /// <summary>
    /// Overwritten by getDynamicGameURL with the config's urlFB2 attribute, and GAME_URL_URI is
    /// then rebuilt from it.
    /// </summary>
    private string GAME_URL = "http://share.example/fasttrainsimulator2018/fb/";
    /// <summary>
    /// getDynamicGameURL builds GAME_ICON_URL_URI from this value. If the config has no urlICON
    /// while this is still empty, new Uri throws, and the catch there swallows it after
    /// GAME_URL_URI has already been updated.
    /// </summary>
    public string GAME_ICON_URL = string.Empty;
    /// <summary>
    /// Defaults used by the share calls until getDynamicGameURL reads replacements from a loaded
    /// config.
    /// </summary>
    public Uri GAME_ICON_URL_URI = new Uri("https://lh3.googleusercontent.com/nDujvLN4eHgLnGOKMnhu5GzTvMQnQD0_NJAhe6DiBktUHTJ8JdPOeppxr6i-Bhgx-w=w300-rw");
    public Uri GAME_URL_URI = new Uri("https://play.google.com/store/apps/details?id=com.timuzsolutions.trainsimulator2016&referrer=fbTrainShare");
    public GameObject FriendPrefab, FriendRequestPrefab;

    public string LifeObjectID;
    public TextMesh ScoreTextMesh;
    /// <summary>
    /// These fields are static, so every scene and popup shares one copy. setDefaults in Awake
    /// gives each list a new empty instance, while PlayerNames and friendImages are created once
    /// here and are never reset.
    /// </summary>
    public static List<FriendsDetails> InvitableFriends;
    public static List<FriendsDetails> PlayingFriends;
    public static List<string> InvitionIds;
    public static List<string> AskLifeIds;
    public static List<string> SendLifeIds;
    public static List<string> AcceptLifeIds;
    /// <summary>
    /// Request IDs that RemoveIDsCount leaves out of the count once a fetch has succeeded.
    /// setDefaults must have created it before NoOfRequests is read.
    /// </summary>
    public static List<string> RemovedRequestIDS;
    public static List<string> SendRequestIds;
    public static List<string> AcceptRequestIds;
    public static List<string> AppFriendIds;
    public static Dictionary<string, string> PlayerNames = new Dictionary<string, string>();
    public static bool IsInstantiatedFriendsListPopup;

    public GameObject FriendsListPopup;
    public static int ActiveFriendsList;
    public static int ActiveRequestsList;
    public static bool IsFBPopupOpened = false;
    public GameObject RequestListPopupPrefab;
    public GameObject RequestPopup;

    public Texture DummyTex;
    public string ObjectName;
    public static bool IsInternetON = false;
    public GameObject[] ScrollAreas;

    private static string[] AllFactsNew_txt = new string[]{
    "The 9th of December every year is celebrated as the National Pastry Day.",
    "The world’s largest wedding cake weighs 6.818 tonnes! That's as heavy as an African elephant!",
    "India is the world’s largest consumer of sugar.",
    "The English chocolate company Cadbury made the first chocolate bar in the world in 1842.",
    "The world’s most expensive donut  is made of 24k edible gold, edible diamonds and aged chocolate balsamic vinegar"
    };

    private Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// tournamentWidth and tournamentLength bound the scroll region used by IsInTournamentArea and
    /// ScrollTournament.
    /// </summary>
    int tournamentWidth = 512;
    bool haveUserPicture;
    float tournamentLength;
    int mainMenuLevel;
    static List<object> friends = null;
    static List<object> invitableFriends = null;
    static Dictionary<string, string> profile = null;
    static List<object> scores = null;
    string popupMessage;
    float popupTime;
    float popupDuration;
    public static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();

    /// <summary>
    /// Parsed app requests. Each successful RequestsCallback replaces the list, and NoOfRequests
    /// reads it.
    /// </summary>
    List<RequestData> requestsDetails;
    /// <summary>
    /// Raw JSON of the last successful request fetch. It is empty until one arrives, and whether it
    /// is empty picks the counting rule in NoOfRequests.
    /// </summary>
    string recentFBRequestsResult = string.Empty;

    /// <summary>
    /// Graph path asking for the player's id and first name, plus up to 30 friends and 30 invitable
    /// friends, each with a 128x128 picture.
    /// </summary>
    string meQueryString = "/me?fields=id,first_name,friends.limit(30).fields(first_name,id,picture.width(128).height(128))," +
                "invitable_friends.limit(30).fields(first_name,id,picture.width(128).height(128),devices)";

    float currentNormalY;
    float currentInviteY;

    private static System.Threading.Thread thread;
    private LoadingState loadingState;
    private bool isExitPageShown;
    private Vector2 mouseLastPos;
    private bool mouseDragging;
    private Vector2 buttonPos;

    public delegate void LoggedIn(bool loggedIn);
    public delegate void Popup();
    public delegate void SelectFriend(bool isSelected);
    public delegate void CloseFBPopup();
    /// <summary>
    /// Each raise site checks for null first, because an event with no subscribers is null and
    /// invoking it would throw.
    /// </summary>
    public static event LoggedIn LoggedInEvent;
    public static event SelectFriend SelectFriendEvent;
    public static event Popup PopupEvent;
    public static event Popup RequestPopupEvent;
    public static event Popup ClosePopupEvent;
    public static event Popup CloseRequestPopupEvent;
    public static event CloseFBPopup CloseFBPopupEvent;

    #region For Singleton Pattern

    private static FBMainMenu _instance;

    /// <summary>
    /// Unity's overloaded bool test treats a destroyed component as missing, so a stale reference
    /// triggers a new scene search. A new GameObject with this component and DontDestroy is created
    /// only when the search finds nothing. AddComponent runs Awake at once, so that path also
    /// initializes the SDK.
    /// </summary>
    public static FBMainMenu Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(FBMainMenu)) as FBMainMenu;
            }

            if (!_instance)
            {
                GameObject obj = new GameObject();
                _instance = obj.AddComponent<FBMainMenu>();
                obj.AddComponent<DontDestroy>();
            }

            return _instance;
        }
    }

    #endregion

    /// <summary>
    /// Counts the pending requests to show. Before any fetch result is stored, it subtracts invite
    /// entries from the total: 4 entries with 1 whose AskingFor contains "Invite" gives 3. After a
    /// result is stored, it defers to RemoveIDsCount, which also leaves out removed IDs.
    /// </summary>
    public int NoOfRequests
    {
        get
        {
            if (requestsDetails == null)
            {
                requestsDetails = new List<RequestData>();
            }

            if (!string.IsNullOrEmpty(recentFBRequestsResult))
            {
                return RemoveIDsCount();
            }
            else
            {
                int count = requestsDetails.Count;
                foreach (var item in requestsDetails)
                {
                    if (item.AskingFor.Contains("Invite"))
                    {
                        count--;
                    }
                }

                return count;
            }
        }
    }

    /// <summary>
    /// Relies on requestsDetails and RemovedRequestIDS being non-null. NoOfRequests ensures the
    /// first and setDefaults the second.
    /// </summary>
    public int RemoveIDsCount()
    {
        int count = 0;
        // The first pass counts entries whose RequestID was removed. The second pass adds invite
        // entries that were not already counted, so no entry is counted twice.
        for (int i = 0; i < requestsDetails.Count; i++)
        {
            if (RemovedRequestIDS.Contains(requestsDetails[i].RequestID))
            {
                count++;
            }
        }

        foreach (var item in requestsDetails)
        {
            Debug.Log("request data : " + item.AskingFor);
            if (item.AskingFor.Contains("Invite") && !RemovedRequestIDS.Contains(item.RequestID))
            {
                count++;
            }
        }

        // Subtracts both kinds of excluded entries from the total. An entry that is both removed
        // and an "Invite" is counted once, so with 5 requests, 2 removed and 1 of those an
        // invite, the result is 5 - 2 = 3.
        return requestsDetails.Count - count;
    }

    void Awake()
    {
        Util.Log("Awake");
        // The lists are created before FB.Init so that later callbacks, such as SetInit calling
        // OnLoggedIn, find them non-null.
        setDefaults();
        // Keeps this object, and the SDK callbacks bound to its methods, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);

        // Init the Facebook SDK
        FB.Init(SetInit, OnHideUnity);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // HasInternetConnection makes a blocking web request, so it runs on its own thread and
        // Awake does not wait on the network.
        thread = new System.Threading.Thread(() => IsInternetON = HasInternetConnection());
        thread.Start();

    }

    /// <summary>
    /// Joins the text and link with a newline and hands them to a static method of an Android Java
    /// class; TwitterShare and FBMessangerShare below do the same. AndroidJavaClass needs the
    /// Android runtime, so these calls only work in an Android player.
    /// </summary>
    public void WhatsappShare(string info, string url)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            jc.CallStatic("WhatsAppShare", new object[]{ info + "\n" + url});
        }
    }

    public void TwitterShare(string info, string url)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            jc.CallStatic("shareTwitter", new object[]{ info + "\n" + url});
        }
    }

    public void FBMessangerShare(string info, string url)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            jc.CallStatic("shareFBMessenger", new object[]{ info + "\n" + url});
        }
    }

    /// <summary>
    /// Gives each shared list a new empty instance, dropping anything gathered before. PlayerNames
    /// and friendImages are kept.
    /// </summary>
    private void setDefaults()
    {
        InvitableFriends = new List<FriendsDetails>();
        PlayingFriends = new List<FriendsDetails>();
        InvitionIds = new List<string>();
        AppFriendIds = new List<string>();
        AskLifeIds = new List<string>();
        SendLifeIds = new List<string>();
        AcceptLifeIds = new List<string>();
        requestsDetails = new List<RequestData>();
        SendRequestIds = new List<string>();
        AcceptRequestIds = new List<string>();
        RemovedRequestIDS = new List<string>();
    }

    /// <summary>
    /// In the shown code only SetInit assigns this: WAITING_FOR_INITIAL_PLAYER_DATA when a saved
    /// session exists, DONE otherwise. WAITING_FOR_INIT is the enum's default value.
    /// </summary>
    private enum LoadingState
    {
        WAITING_FOR_INIT,
        WAITING_FOR_INITIAL_PLAYER_DATA,
        DONE
    }

    /// <summary>
    /// Completion callback of FB.Init. A saved session runs OnLoggedIn right away. LoggedInEvent
    /// then reports the login state to listeners in both cases.
    /// </summary>
    void SetInit()
    {
        Util.Log("SetInit");
        base.enabled = true; // "enable" the script when the DLL is initialized

        if (FB.IsLoggedIn)
        {
            Util.Log("Already logged in");
            OnLoggedIn();
            loadingState = LoadingState.WAITING_FOR_INITIAL_PLAYER_DATA;
        }
        else
        {
            loadingState = LoadingState.DONE;
        }

        if (LoggedInEvent != null)
        {
            LoggedInEvent(FB.IsLoggedIn);
        }
    }

    /// <summary>
    /// Called by the SDK when its own UI covers or uncovers the game. Time.timeScale 0 freezes
    /// time-scaled updates until it is set back to 1.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {

        Util.Log("OnHideUnity");
        if (!isGameShown)
        {

            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // start the game back up - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Runs after every successful login, from SetInit or HandleResultLogin. IsShareOnLoggedIn is
    /// cleared before sharing so the share happens once. The login button's InviteFbShare then
    /// picks InviteShare; otherwise a level-complete share runs unless either named share popup is
    /// in the scene.
    /// </summary>
    void OnLoggedIn()
    {
        Util.Log("---- FBMainmenu Logged in. ID: " + AccessToken.CurrentAccessToken.UserId);
        if (IsShareOnLoggedIn)
        {
            IsShareOnLoggedIn = false;
            if (FBLoginButton.Obj.InviteFbShare)
            {
                InviteShare();
            }
            else
            {
                if (GameObject.Find("FBShareBeatedpopup"))
                {
                }
                else if (GameObject.Find("Fact_share"))
                {
                }
                else
                {
                    ShareLevelComplete();
                }
            }
        }

        // Requests are fetched on each login, so NoOfRequests reflects the signed-in account.
        RefreshRequests();

        QueryScores();
        PushNotificator.setPushTag("FB","1");
    }

    void QueryScores()
    {
    }

    /// <summary>
    /// Read and cleared by OnLoggedIn; when it is true at login time, a share follows the login.
    /// </summary>
    public static bool IsShareOnLoggedIn;
    public static bool OpenPopupOnLoggedIn;
    public static bool ShoouldShowScores = false;

    /// <summary>
    /// Goes through ApiShare, which posts directly or falls back to the share dialog.
    /// </summary>
    public void ShareLevelComplete()
    {
        ApiShare();
    }

    /// <summary>
    /// Opens the SDK share dialog instead of posting, so no publish permission is needed.
    /// getDynamicGameURL runs first so the link and icon come from the config when one is loaded.
    /// </summary>
    public void ShareLevelCompleteNormal()
    {
        Debug.Log("lvl complete Normal share");
        getDynamicGameURL();
        string description = string.Empty;

        if (GlobalVariables.iCurrentLevel >= 11)
        {
            description = "Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Fast Train simulator 2018, Play for free and see how you measure up!";
        }
        else
        {
            description = "Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Fast Train simulator 2018, Play for free and see how you measure up!";
        }

        FB.ShareLink(
               GAME_URL_URI,
               GAME_CAPTION,
               description,
               GAME_ICON_URL_URI,
               ShareCallBack);
    }

    /// <summary>
    /// Reads the first gameconfigs/shareLink node of the loaded config XML. A missing node or
    /// urlFB2 attribute throws, and the catch keeps whatever values were already assigned, so a
    /// failure partway through leaves the fields partly updated.
    /// </summary>
    private void getDynamicGameURL()
    {
        try
        {
            if (gameConfigs.mee && gameConfigs.mee.xmlDoc != null)
            {
                XmlNode node = gameConfigs.mee.xmlDoc.SelectNodes("gameconfigs/shareLink")[0];
                GAME_URL = node.Attributes.GetNamedItem("urlFB2").Value;
                GAME_URL_URI = new Uri(GAME_URL);
                if (node.Attributes.GetNamedItem("urlICON") != null)
                {
                    GAME_ICON_URL = node.Attributes.GetNamedItem("urlICON").Value;
                }
                GAME_ICON_URL_URI = new Uri(GAME_ICON_URL);

            }
        }
        catch (Exception)
        {
            Debug.Log("Corvin xml error get Dynamic ShareLink");
        }
    }

    /// <summary>
    /// The same dialog share, chosen by OnLoggedIn when the login button's InviteFbShare is set.
    /// </summary>
    public void InviteShare()
    {
        getDynamicGameURL();

        string description = "Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Fast Train simulator 2018, Play for free and see how you measure up!";
        FB.ShareLink(
              GAME_URL_URI,
              GAME_CAPTION,
              description,
              GAME_ICON_URL_URI,
              ShareCallBack);
    }

    /// <summary>
    /// Result handler for both dialog shares.
    /// </summary>
    void ShareCallBack(IShareResult response)
    {
        // Some platforms report no error as an empty string instead of null, so both are treated
        // as success. A cancelled dialog shared nothing.
        if ((response.Error == null || response.Error == string.Empty) && !response.Cancelled)
        {
            PushNotificator.setPushTag("FBSh", "1");
            // Coins are paid only when more than 10 levels are unlocked, the reward is non-zero
            // and LevelEnabler.SharedDone is false. For example, 12 unlocked levels and a reward
            // of 500 add 500 to the stored coins and set SharedDone, so a later share only shows
            // the toast.
            if (PlayerPrefs.GetInt(GlobalVariables.sTotalUnlockedLevels) <= 10 || gameConfigs.isFBShareCoinsGive == 0)
            {
                gameConfigs.mee.jarToast("Successfully shared..!");

            }
            else
            {
                if (!LevelEnabler.SharedDone)
                {
                    LevelEnabler.SharedDone = true;
                    int iTempCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                    iTempCoins += gameConfigs.isFBShareCoinsGive;
                    PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, iTempCoins);

                    gameConfigs.mee.jarToast("Successfully shared..! \n Here are " + gameConfigs.isFBShareCoinsGive + " coins to boost your train ride!");
                }
                else
                {
                    gameConfigs.mee.jarToast("Successfully shared....!");
                }
            }
        }
    }

    /// <summary>
    /// On success it stores the raw JSON and replaces requestsDetails with the parsed entries; on
    /// error both keep their previous values. Once a non-empty string is stored, NoOfRequests uses
    /// RemoveIDsCount.
    /// </summary>
    void RequestsCallback(IGraphResult result)
    {
        Util.Log("RequestsCallback FB" + result.RawResult);
        if (result.Error != null)
        {
            Util.Log("RequestsCallback FB:" + result.Error);
        }
        else
        {
            Util.Log("FB requests data : " + result.RawResult);
            recentFBRequestsResult = result.RawResult;
            requestsDetails = Util.DeserializeRequests(recentFBRequestsResult);
        }
    }

    /// <summary>
    /// True for points in the right-hand strip tournamentWidth pixels wide; on a 1920-wide screen
    /// that means x above 1408.
    /// </summary>
    bool IsInTournamentArea(Vector2 p)
    {

        if (p.x > (Screen.width - tournamentWidth))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Clamps scrollPosition.y to 0..tournamentLength - Screen.height. The lower clamp runs last,
    /// so content shorter than the screen pins it at 0: length 600 on an 800-high screen gives an
    /// upper limit of -200, then 0.
    /// </summary>
    void ScrollTournament(float delta)
    {
        scrollPosition.y += delta;
        if (scrollPosition.y > tournamentLength - Screen.height)
        {
            scrollPosition.y = tournamentLength - Screen.height;
        }
        if (scrollPosition.y < 0)
        {
            scrollPosition.y = 0;
        }
    }

    /// <summary>
    /// Fetches the player's pending app requests, which RequestsCallback receives asynchronously.
    /// When logged out it only logs.
    /// </summary>
    public void RefreshRequests()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB refresh requests");
            FB.API("/me/apprequests?access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.GET, RequestsCallback);
             
        }
        else
        {
            Debug.Log("FB apprequests not possible ulogin="+FB.IsLoggedIn);
        }
    }

    /// <summary>
    /// Subscribes while enabled. OnDisable and OnDestroy both unsubscribe, and removing a handler
    /// that is not attached has no effect.
    /// </summary>
    private void OnEnable()
    {
        FBLoginButton.LoginEvent += LoginEventHandler;

    }

    private void OnDisable()
    {
        FBLoginButton.LoginEvent -= LoginEventHandler;
    }

    private void OnDestroy()
    {
        FBLoginButton.LoginEvent -= LoginEventHandler;
    }
     

    /// <summary>
    /// Toggles login. When logged out it starts a read-permission login answered by
    /// HandleResultLogin. When logged in it logs out at once and raises LoggedInEvent(false). On
    /// the login path gameConfigs.IsFBLoggedIn is still false when set here, until
    /// HandleResultLogin updates it.
    /// </summary>
    public void LoginEventHandler()
    {
        if (!FB.IsLoggedIn)
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, HandleResultLogin);
        }
        else
        {
            FB.LogOut();
            if (LoggedInEvent != null)
            {
                LoggedInEvent(false);
            }
        }
        gameConfigs.IsFBLoggedIn = FB.IsLoggedIn;

    }
    /// <summary>
    /// PlayerPrefs key set to 1 after the first successful login; 0 or absent means no login has
    /// succeeded yet.
    /// </summary>
    public static string FBLOGIN_FIRSTTIME = "fblogindone";
    /// <summary>
    /// Asked for by PromptForPublish and checked by HavePublishActions.
    /// </summary>
    static readonly List<string> publishPermissions = new List<string> { "publish_actions" };
    string LastResponse = string.Empty;

    /// <summary>
    /// LastResponse only feeds the closing log line. LoggedInEvent fires before the result is
    /// examined, so listeners hear about failed or cancelled logins too, with false.
    /// </summary>
    void HandleResultLogin(ILoginResult result)
    {
        LastResponse = string.Empty;
        if (result == null)
        {
            LastResponse = "Null Response\n";
            return;
        }

        if (LoggedInEvent != null)
        {
            LoggedInEvent(FB.IsLoggedIn);
        }
        // Some platforms return the empty string instead of null.
        if (!String.IsNullOrEmpty(result.Error))
        {
            LastResponse = "Error Response:\n" + result.Error;
        }
        else if (result.Cancelled)
        {
            LastResponse = "Cancelled Response:\n" + result.RawResult;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            LastResponse = "Success Response:\n" + result.RawResult;
            if (FB.IsLoggedIn)
            {
                OnLoggedIn();
                if (PlayerPrefs.GetInt(FBLOGIN_FIRSTTIME, 0) == 0)
                {
                    PlayerPrefs.SetInt(FBLOGIN_FIRSTTIME, 1);
                }
            }
            RefreshRequests();
            gameConfigs.IsFBLoggedIn = FB.IsLoggedIn;
        }
        else
        {
            LastResponse = "Empty Response\n";
        }
        Debug.Log("HandleResultLogin FB=" + this.LastResponse);
    }

    /// <summary>
    /// POSTs to the likes edge of the given object ID; the result is only logged.
    /// </summary>
    public void Like(string likeID)
    {
        FB.API(likeID + "/likes", HttpMethod.POST, (IGraphResult result) =>
        {
            if (result.Error != null)
            {
                Util.LogError("Like error: " + result.Error);
            }
            else
            {
                Debug.Log("Corvin like finished: ");
            }
        });
    }

    public static void LikeONFB()
    {
        Application.OpenURL("fb://page/000000000000000");

    }


    /// <summary>
    /// Returns false at once when neither carrier data nor a local network is reachable.
    /// Reachability alone does not prove access, so a real request follows.
    /// </summary>
    public static bool HasInternetConnection()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Debug.Log("Has internet... Check Authentication");
            return checkAuthentication();
        }

        return false;
    }


    /// <summary>
    /// Opens a fixed web page and closes the stream right away; the call blocks until it answers or
    /// fails. Any exception, such as a timeout or a name lookup failure, returns false, and finally
    /// disposes the client on both paths.
    /// </summary>
    private static bool checkAuthentication()
    {
        WebClient testconnection = new WebClient();
        try
        {
            testconnection.OpenRead("http://www.google.com").Close();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            testconnection.Dispose();
        }
    }

    /// <summary>
    /// Copies the current frame into an RGB24 texture, encodes it as PNG and uploads it to
    /// me/photos with a fixed message. The texture is destroyed once encoded, since only the byte
    /// array is sent.
    /// </summary>
    public void TakeScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;
        Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", bytes, "Screenshot.png");
        wwwForm.AddField("message", "Yes! I earned 3 stars in Level 1 in Pastry Mania, Play for free and see how you measure up!");

        FB.API("me/photos", HttpMethod.POST, (IGraphResult result) =>
        {
            Debug.Log("screenshot Result: " + result.RawResult);
            PushNotificator.setPushTag("FBShapi", "1");
        }, wwwForm);
    }

    /// <summary>
    /// Posts a link straight to the player's feed when publish_actions is granted. Otherwise
    /// PromptForPublish asks for the permission, then calls back into ApiShare if it was granted,
    /// or falls back to the dialog in ShareLevelCompleteNormal.
    /// </summary>
    public void ApiShare(Action callback = null)
    {
        Debug.Log("--- ApiShare --------");
        if (HavePublishActions)
        {
            // Resets the link to the default; getDynamicGameURL may then replace it from the
            // config.
            GAME_URL_URI = new Uri("http://share.example/fasttrainsimulator2018/fb/");

            getDynamicGameURL();
            string message = string.Empty;
            // The message is picked in order: the TrainSelection scene, then either
            // shareunlocklevels flag equal to 1, then the level-cleared text.
            if (Application.loadedLevelName == "TrainSelection")
            {
                message = "I love playing Fast Train simulator 2018...Play for free and see how you measure up! ";
            }
            else if (PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0], 0) == 1 ||
                     PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[1], 0) == 1)
            {
                message = "I love playing Fast Train simulator 2018, Come join me!";
            }
            else
            {
                message = "Yes! I cleared Level " + GlobalVariables.iCurrentLevel + " in Fast Train simulator 2018, Play for free and see how you measure up!";
            }

            // On level 4 or 12 with an unlock flag at 1, a non-cancelled post sets the unlocked
            // train count to the total and stores the level number in that flag. The flag then no
            // longer equals 1, so the offer is not repeated, and this branch returns before any
            // coin reward.
            FacebookDelegate<IGraphResult> feedCallback = delegate (IGraphResult result)
            { 
                if (result.Error == null || result.Error == string.Empty)
                {
                    if (Application.loadedLevelName != "TrainSelection")
                    {
                        if (GlobalVariables.iCurrentLevel == 4 || GlobalVariables.iCurrentLevel == 12)
                        {
                            if (PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[0], 0) == 1 || PlayerPrefs.GetInt(GlobalVariables.shareunlocklevels[1], 0) == 1)
                            {
                                if(!result.Cancelled)
                                {
                                    PlayerPrefs.SetInt(GlobalVariables.sTotalTrainsUnlocked,GlobalVariables.iTotalTrainsAvalaiable);
                                    gameConfigs.mee.jarToast("Congratulations Unlocked all trains!");
                                    if (GlobalVariables.iCurrentLevel == 4)
                                    {
                                        PlayerPrefs.SetInt(GlobalVariables.shareunlocklevels[0], 4);
                                    }
                                    if (GlobalVariables.iCurrentLevel == 12)
                                    {
                                        PlayerPrefs.SetInt(GlobalVariables.shareunlocklevels[1], 12);
                                    }
                                }
                                PushNotificator.setPushTag("FBShapi", "1");
                                return;
                            }
                        }
                    }

                    // In TrainSelection, each non-cancelled post adds a fixed 5000 coins and then
                    // calls SetCoinAndClose.
                    if (Application.loadedLevelName == "TrainSelection")
                    {
                        if (!result.Cancelled)
                        {
                            int iTempCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                            iTempCoins += 5000;
                            PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, iTempCoins);

                            gameConfigs.mee.jarToast("Successfully shared..! \n Here are 5000 coins to boost your train ride!");
                            TrainSelectionHandler.Instance.SetCoinAndClose();
                        }
                    }
                    else if (GlobalVariables.iCurrentLevel <= 10 || gameConfigs.isFBShareCoinsGive == 0)
                    {
                        if (!result.Cancelled)
                        {
                            gameConfigs.mee.jarToast("Successfully shared..! ");
                        }
                    }
                    else if (GlobalVariables.iCurrentLevel >= 11)
                    {
                        // Above level 10 with a non-zero reward, coins are paid only while
                        // LevelEnabler.SharedDone is false, the same once-only rule as in
                        // ShareCallBack.
                        if (!LevelEnabler.SharedDone)
                        {
                            LevelEnabler.SharedDone = true;
                            int iTempCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
                            iTempCoins += gameConfigs.isFBShareCoinsGive;
                            PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, iTempCoins);

                            gameConfigs.mee.jarToast("Successfully shared..! \n Here are "+ gameConfigs.isFBShareCoinsGive +" coins to boost your train ride!");
                        }
                        else
                        {
                            gameConfigs.mee.jarToast("Successfully shared...!");
                        }
                    }

                    PushNotificator.setPushTag("FBShapi", "1");
                }
            };
            Dictionary<string, string> formData = new Dictionary<string, string>();
            // The query values are escaped, as their spaces and other characters can't stand in
            // a link.
            formData.Add("link", GAME_URL_URI + "index.php?id=" + Uri.EscapeDataString("Train Simulator 2016") + "&msg=" + Uri.EscapeDataString(message));
            FB.API("/me/feed", HttpMethod.POST, feedCallback, formData);
        }
        else
        {
            PromptForPublish(() =>
            {
                if (HavePublishActions)
                {
                    ApiShare();
                }
                else
                {
                    ShareLevelCompleteNormal();
                }
            });
        }

    }

    /// <summary>
    /// Asks for publish_actions and runs callback whatever the outcome, so the caller must check
    /// HavePublishActions itself, as ApiShare does.
    /// </summary>
    public static void PromptForPublish(Action callback = null)
    {
        FB.LogInWithPublishPermissions(publishPermissions, (ILoginResult result) =>
        {
            Debug.Log("LoginCallback");
            if (FB.IsLoggedIn)
            {
                Debug.Log("Logged in with ID: " + AccessToken.CurrentAccessToken.UserId + "\nGranted Permissions: " + Facebook.Unity.Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions));
            }
            else
            {
                if (result.Error != null)
                {
                    Debug.LogError(result.Error);
                }
                Debug.Log("Not Logged In");
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// FB.IsLoggedIn is tested first, so CurrentAccessToken is read only when a session exists.
    /// </summary>
    public static bool HavePublishActions
    {
        get
        {
            return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
        }
    }

    /// <summary>
    /// Lets a back-key handler close a Facebook popup. It returns true after raising
    /// CloseFBPopupEvent when something is subscribed, and false otherwise, so the caller can
    /// handle the key itself.
    /// </summary>
    public static bool OnEscape()
    {
        if (CloseFBPopupEvent != null)
        {
            CloseFBPopupEvent();
            return true;
        }
        return false;
    }
}
