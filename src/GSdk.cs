/*
 * Bridges the game to a native Android ad and analytics plugin. Init gets the plugin singleton and
 * hands it the current Unity activity. It must succeed before AdRequest, AdAvailable, DisplayAd,
 * EndSplashScreen, MyEvent or setAdsiteVisible, which call the plugin object without a null check;
 * the version and device getters instead fall back to fixed strings when it is missing. The on*
 * methods take an ad site string, log it and rebroadcast it through the event manager, and the
 * close, impression and completion callbacks also log it as an analytics event.
 */
using System;
using UnityEngine;

public class GSdk : MonoBehaviour
{
    AndroidJavaClass jc;                //GSdk
    AndroidJavaObject jo;
    AndroidJavaClass unityActivity;     //获取Unity主类
    AndroidJavaObject currentActivity;  //调用Unity

    public void Init()
    {

        // Any exception in these steps is logged rather than thrown, so the fields assigned after
        // the failing step stay null.
        try
        {
            Debug.Log("Init");
            jc = new AndroidJavaClass("com.cocoa.ad.game.GGame");//得到Andoird端插件类
            if (jc == null)
            {
                Debug.Log("jc == null");
            }
            else
            {
                Debug.Log(jc);
            }
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            if (jo == null)
            {
                Debug.Log("jo == null");
            }
            else
            {
                Debug.Log(jo);
            }
            unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("setContext", currentActivity);
        }
        catch (Exception ex)
        {
            Debug.LogError("SdkError --" + ex);
        }
    }

    /// <summary>
    /// 请求广告资源
    /// </summary>
    /// <param name="adSite">广告位</param>
    public void AdRequest(string adSite, long timeCount = 0)
    {
        Debug.Log("<color=#4FF626>AdRequest</color>--" + adSite);
        jo.Call("adRequest", adSite, timeCount);
    }

    /// <summary>
    /// 判断该广告位是否或用广告资源
    /// </summary>
    /// <param name="adSite"></param>
    /// <returns></returns>
    public bool AdAvailable(string adSite, long timeCount = 0)
    {
        bool b = jo.Call<bool>("adAvailable", adSite);
        Debug.Log("<color=#4FF626>AdAvailable</color>--" + adSite + b);
        return b;
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="adSite">广告位</param>
    public void DisplayAd( string adSite, long timeCount = 0)
    {
        // The analytics event is sent before the ad is shown, using the site as the event name and
        // DisplayAd as its type.
        MyEvent(adSite, LogEventType.DisplayAd);
        Debug.Log("<color=#4FF626>DisplayAd</color>--" + adSite);
        jo.Call("displayAd", adSite);
    }

    /// <summary>
    /// 关闭开屏广告页面
    /// </summary>
    public void EndSplashScreen()
    {
        Debug.Log("<color=#4FF626>EndSplashScreen</color>--");
        jo.Call("endSplashScreen");
    }

    void onAdAvailable(string param)
    {
        Debug.Log("onAdAvailable---" + param);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdRequestCallBack, param);
    }

    void onAdClicked(string param)
    {
        Debug.Log("onAdClicked---" + param);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdClick, param);
    }

    void onAdClosed(string param)
    {
        // Sets background volume to full (1) when music is enabled, before AdClose listeners run.
        if (Singleton.Instance.m_GameDataMgr.m_MusicOpen)
        {
            Singleton.Instance.m_MusicMgr.m_AudioSource.volume = 1;
        }
        MyEvent(param, LogEventType.OnAdClose);
        Debug.Log("onAdClosed---" + param);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdClose, param);
    }

    void onAdImpressed(string param) //广告曝光时回调 广告位名称 信息
    {
        Debug.Log("onAdImpressed---" + param);
        MyEvent(param, LogEventType.onAdImpressed);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdImpressed, param);
    }

    void onAdPlayCompleted(string param)
    {
        Debug.Log("onAdPlayCompleted---" + param);
        MyEvent(param, LogEventType.onAdCompleted);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdMovieEnd, param);
        // Timers are cancelled after AdMovieEnd is broadcast, so listeners run first.
        Singleton.Instance.m_TimeUtil.CancelTimerAll();
    }

    void onExitGame()
    {
        Application.Quit();
    }

    public void Shake(long time, int power = 1)
    {
        try {
            // Uses the static plugin method with the cached activity; if Init never set jc, the
            // resulting exception is logged here instead of propagating.
            jc.CallStatic("runShake", currentActivity, time, power);
        } catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    /// <summary>
    /// 上传打点数据
    /// </summary>
    public void MyEvent(string eventName, string eventType)
    {
        jo.Call("logEvent", eventName, eventType);
    }

    public void setAdsiteVisible(string adSiteStr, bool b)
    {
        // The plugin takes an int flag: visible true is sent as 0, false as 1.
        jo.Call("changeSiteVisibility", adSiteStr, b ? 0 : 1);
    }

    public string GetSystemVersion()
    {
        string version = "android 4.3.0";
        // Falls back to the fixed string when Init did not obtain the plugin object; GetAppVersion
        // and GetDeviceGAID use the same pattern.
        if (jo != null)
        {
            version = jo.Call<string>("getSystemVersion");
        }
        return version;
    }

    public string GetAppVersion()
    {
        string version = "1.0.0";
        if (jo != null)
        {
            version = jo.Call<string>("appVersion");
        }
        return version;
    }

    public string GetDeviceGAID()
    {
        string deviceId = "deviceid0xsddfsfuwe";
        if (jo != null)
        {
            deviceId = jo.Call<string>("getDeviceGAID");
        }
        return deviceId;
    }
}
