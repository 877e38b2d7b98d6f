using UnityEngine;

/// <summary>
/// Keeps its GameObject across scene loads.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
