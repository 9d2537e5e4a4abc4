// Stands in for the Google Analytics plugin's component: it takes the app's version, name and tracking id set
// before it is added. No hits leave the machine (there is no analytics server here); it logs what it tracks under.
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public static string appVersion;
    public static string appName;
    public static string trackingID;

    public string TrackingId { get; private set; }

    public void Awake()
    {
        TrackingId = trackingID;
        Debug.Log("Analytics: " + appName + " " + appVersion + " tracked as " + trackingID);
    }
}
