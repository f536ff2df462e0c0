/*
 * Owns the pieces shared by the rest of the ad code: server communication, window-ad selection and
 * video download logic. Init stores the package name and has to come before ad creation;
 * CreateSmallAd instantiates the prefab and initializes its item.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class SmallAdMgr : MonoBehaviour
{
    public const int _maxWindowADNumber = 2;
    string windowsADIdentifier;
    public int curWindowADNumber;
    public string _windowsADIdentifier
    {
        // Read lazily from PlayerPrefs, with "0" when nothing is saved; the setter persists every
        // change.
        get
        {
            if (string.IsNullOrEmpty(windowsADIdentifier))
            {
                windowsADIdentifier = PlayerPrefs.GetString("windowsADIdentifier", "0");
            }
            return windowsADIdentifier;
        }
        set
        {
            windowsADIdentifier = value;
            PlayerPrefs.SetString("windowsADIdentifier", windowsADIdentifier);
        }
    }

    public GL_DownloadLogic m_DownLoadLogic = new GL_DownloadLogic();
    public GL_ServerCommunication m_ServerCommunication = new GL_ServerCommunication();
    public GL_WindowAD m_WindowAD = new GL_WindowAD();

    public string m_CurPackageName = string.Empty;

    public void Init()
    {
        m_CurPackageName = SystemData.Instanced.m_PackageName;
        // The window ad is initialized before the download logic gets its file name, and it may
        // replace that logic first.
        m_WindowAD.Init();
        m_DownLoadLogic.Init("SmallAd.mp4");
    }

    public void StartCoroutine(Action<string> action)
    {
        StartCoroutine(action);
    }

    public void CreateSmallAd(GameObject parent)
    {
        GameObject prefab = Gutil.InstanceGameObject("SmallAd/SmallAd", parent);
        SmallAdItem item = prefab.AddComponent<SmallAdItem>();
        item.Init();
    }
}
