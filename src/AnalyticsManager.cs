/*
 * Wraps a CGoogleAnalytics component to report screen views, events and session start and end.
 * Start connects it, opens a session and registers with GameManager.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    public CGoogleAnalytics ga;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        ga.Connect();
        StartSession();

        GameManager.setAnalyticsManager(this);
    }

    public void TrackScene(string scene)
    {
        ga.analytics.TrackAppview(scene);
    }

    public void TrackEvent(string category, string label, string action, int value)
    {
        ga.analytics.TrackEvent(category, label, action, value);
    }

    public void StartSession()
    {
        ga.analytics.TrackSession(true);
    }

    public void EndSession()
    {
        ga.analytics.TrackSession(false);
    }
}
