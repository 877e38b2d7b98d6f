using UnityEngine;

/// <summary>
/// The train selection screen.
/// </summary>
public class TrainSelectionHandler : MonoBehaviour
{
    public static TrainSelectionHandler Instance;
    public TextMesh CoinText;
    public GameObject SharePopup;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Shows the coin total on the coin label and closes the share popup.</summary>
    public void SetCoinAndClose()
    {
        CoinText.text = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable).ToString();
        SharePopup.SetActive(false);
    }
}
