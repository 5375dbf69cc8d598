using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    /// <summary>
    /// Banner ad ids that are not yet set and not read anywhere.
    /// </summary>
    private const string IMOBILE_BANNER_PID = "YOUR_IMOBILE_BANNER_PID";
    private const string IMOBILE_BANNER_MID = "YOUR_IMOBILE_BANNER_MID";
    private const string IMOBILE_BANNER_SID = "YOUR_IMOBILE_BANNER_SID";

    private void Start()
    {
    }
    
    private void Update()
    {
    }
}
