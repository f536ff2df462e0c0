/*
 * Caches the Android player's current activity in Awake and forwards share and vibration requests
 * to it as Java method calls, so both calls need Awake to have run first.
 */
using UnityEngine;


/// <summary>
/// Android 中间件
/// </summary>
public class AndroidMoble : MonoBehaviour {

    private AndroidJavaClass jc;
    private AndroidJavaObject jo;
    private void Awake()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //得到Android端播放器的第一个Activity
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="shareInfo"></param>
    public void Share(string shareInfo)
    {
        string title = "this is my title";
        string content = "this is my content";
        jo.Call("ShareText", title, content);
    }

    public void Shake(long time, int power = 1) {
        jo.Call("Shake", time, power);
    }
}
