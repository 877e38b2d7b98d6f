using UnityEngine;

/// <summary>
/// The Facebook button. A click raises LoginEvent, which FBMainMenu handles.
/// </summary>
public class FBLoginButton : MonoBehaviour
{
    public static FBLoginButton Obj;
    // Set in the scene on the invite screen's button.
    public bool InviteFbShare;

    public delegate void Login();
    public static event Login LoginEvent;

    void Awake()
    {
        Obj = this;
    }

    // The engine's button calls this on the player's click.
    public void OnClick()
    {
        if (LoginEvent != null)
        {
            LoginEvent();
        }
    }
}
