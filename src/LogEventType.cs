using UnityEngine;

/// <summary>
/// Event strings sent to GSdk.MyEvent. Values are reported as they are, so renaming one changes
/// the logged data.
/// </summary>
public class LogEventType
{
    public const string IntoGame = "IntoGame";//进入游戏
    public const string PlayAction = "PlayAction";//每局游戏
    public const string WinAction = "WinAction";//过关胜利
    public const string DisplayAd = "DisplayAd";//广告显示监听
    public const string OnAdClose = "OnAdClose";//关闭广告
    public const string onAdCompleted = "onAdCompleted";//视频看完回调
    public const string onAdImpressed = "onAdImpressed";//广告曝光时回调 
    public const string shakeOn = "shakeOn";//开启震动
    public const string shakeOff = "shakeOff";//关闭震动
    public const string SoundOn = "SoundOn";//开启声音
    public const string SoundOff = "SoundOff";//关闭声音
}

/// <summary>
/// Event names sent as the first argument of GSdk.MyEvent.
/// </summary>
public class LogEventName
{
    public const string setting = "Setting";//开关设置
}
