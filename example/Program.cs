// The start. The engine is not here: this program plays its part, through the engine's
// stand-in. It builds the game's first scene as the engine loads it, then delivers the
// player's click on the Facebook button, which logs in through the Facebook stand-in.
using Facebook.Unity;
using UnityEngine;

class Program
{
    static void Main()
    {
        // A friend's app request is waiting for the player.
        FacebookStandIn.SendRequest("Life");

        Application.LoadLevel("MainMenu");
        new GameObject("gameConfigs").AddComponent<gameConfigs>();
        FBLoginButton button = new GameObject("FBLoginButton").AddComponent<FBLoginButton>();
        FBMainMenu menu = FBMainMenu.Instance;

        button.OnClick();
        Debug.Log("App requests: " + menu.NoOfRequests);
    }
}
