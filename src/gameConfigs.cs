using System.Xml;
using UnityEngine;

/// <summary>
/// The game's config, read from Resources/gameconfigs.xml. Kept across scene loads, since
/// FBMainMenu reads it in every scene.
/// </summary>
public class gameConfigs : MonoBehaviour
{
    public static gameConfigs mee;
    public static int isFBShareCoinsGive;
    public static bool IsFBLoggedIn;
    public XmlDocument xmlDoc;

    void Awake()
    {
        mee = this;
        DontDestroyOnLoad(this.gameObject);
        xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(Resources.Load<TextAsset>("gameconfigs").text);
        // No reward is given where the document names none.
        XmlNode reward = xmlDoc.SelectSingleNode("gameconfigs/fbShare/@coins");
        isFBShareCoinsGive = reward == null ? 0 : int.Parse(reward.Value);
    }

    public void jarToast(string message)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            jc.CallStatic("showToast", new object[] { message });
        }
    }
}
