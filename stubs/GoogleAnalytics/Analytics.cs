// Stands in for Google Universal Analytics: event hits are printed instead of sent.
using UnityEngine;

public class Analytics
{
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

public class GoogleUniversalAnalytics
{
    public void sendEventHit(string category, string action, string label, int value)
    {
        Debug.Log("Analytics: event " + category + " / " + action + " / " + label + " / " + value);
    }
}
