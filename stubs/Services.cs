// Stand-ins for the device services the client talks to: crash reports, analytics, push, Android permissions, web view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrashReportIntegration
{
    public static CrashReportIntegration Instance { get; } = new CrashReportIntegration();

    public void Initialize() { Debug.Log("CrashReportIntegration.Initialize"); }
}

public class AnalyticsIntegration
{
    public static AnalyticsIntegration Instance { get; } = new AnalyticsIntegration();

    public void Initialize() { Debug.Log("AnalyticsIntegration.Initialize"); }

    public void LogFirstTimeExperience(string step) { Debug.Log("AnalyticsIntegration.LogFirstTimeExperience " + step); }
}

public class PushHandler
{
    public static PushHandler Instance { get; } = new PushHandler();

    // Registration succeeds at once.
    public void RegisterPush(Action callback)
    {
        Debug.Log("PushHandler.RegisterPush");
        callback?.Invoke();
    }
}

public enum AndroidPermission
{
    READ_EXTERNAL_STORAGE,
}

// A device: the host sets _granted, and _allowRequest for how the user answers a request
// (granted and onAllow by default; refused: nothing granted and onDeny).
public class UniAndroidPermission : MonoBehaviour
{
    public static HashSet<AndroidPermission> _granted = new HashSet<AndroidPermission>();
    public static bool _allowRequest = true;

    public static bool IsPermitted(AndroidPermission permission)
    {
        Debug.Log("UniAndroidPermission.IsPermitted " + permission);
        return _granted.Contains(permission);
    }

    public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny)
    {
        Debug.Log("UniAndroidPermission.RequestPremission " + permission);
        if (!_allowRequest)
        {
            onDeny?.Invoke();
            return;
        }
        _granted.Add(permission);
        onAllow?.Invoke();
    }
}

// A device web view: keeps the loaded url and whether it is shown.
public class UniWebView : MonoBehaviour
{
    public string url { get; private set; }
    public bool isShown { get; private set; }

    public void Load(string url)
    {
        Debug.Log("UniWebView.Load " + url);
        this.url = url;
    }

    public void Show()
    {
        Debug.Log("UniWebView.Show");
        isShown = true;
    }
}
