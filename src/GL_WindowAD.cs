/*
 * Chooses which video ad the small ad window shows and reports shows and clicks to the server.
 * Init builds a built-in local fallback; FetchAD posts device and app info, and CB_FetchAD picks
 * the matching product, reusing its cached video or starting a download. IsLocalAD prefers the
 * network ad when online. PlayAD and ClickUrl queue events through ReportAD, which resends the
 * whole queue until CB_Report sees a success code.
 */
using UnityEngine;
using System;
using System.Text;
using Base64ForRedoFS;
using System.Collections.Generic;


public class GL_WindowAD
{
    /// <summary>
    /// Holds whatever IsLocalAD last chose; PlayAD and ClickUrl read its identifier, so IsLocalAD
    /// has to run first.
    /// </summary>
    public SAD_CB_Info _curADInfo;
    public SAD_CB_Info _localADInfo;
    public SAD_CB_Info _networkADInfo;
    public SAD_CB_Infos adLists = new SAD_CB_Infos();
    private SAD_CB_Info selectInfo;
    private List<SAD_Report_Info> _reportList = new List<SAD_Report_Info>();

    public GL_WindowAD()
    {
        
    }

    public void Init()
    {
        // Once the window-ad count has reached the maximum, the manager's download logic is
        // replaced by a fresh instance.
        if(Singleton.Instance.m_SmallAdMgr.curWindowADNumber >= SmallAdMgr._maxWindowADNumber)
            Singleton.Instance.m_SmallAdMgr.m_DownLoadLogic = new GL_DownloadLogic();

        _localADInfo = new SAD_CB_Info();
        _localADInfo.identifier = "bh81jq6l0s181s4i65r0";
        _localADInfo.productid = "normerio.bump.ball.thunder.color";
        _localADInfo.productname = "Mr.Cannon";
        _localADInfo.producticon = string.Empty;
        _localADInfo.mediaurl = string.Empty;
        _localADInfo.clickurl = "https://play.google.com/store/apps/details?id=normerio.ballblast.cannon.fireup";
        _localADInfo.adtype = 0;
    }

    public bool IsLocalAD(ref SAD_CB_Info info)
    {
        // The network ad is used only when online and _networkADInfo has been set after its video
        // was found or downloaded; otherwise the local fallback is used and true is returned.
        if (Gutil.IsInternet() && _networkADInfo != null)
        {
            info = _curADInfo = _networkADInfo;
            return false;
        }
        else
        {
            info = _curADInfo = _localADInfo;
            return true;
        }
    }

    public void PlayAD()
    {
        SAD_Report_Info info = new SAD_Report_Info();
        info.adid = _curADInfo.identifier;
        info.eventtype = 1;//展示
        ReportAD(info);
    }

    public void ClickUrl()
    {
        SAD_Report_Info info = new SAD_Report_Info();
        info.adid = _curADInfo.identifier;
        info.eventtype = 2;//点击
        ReportAD(info);
    }

    /// <summary>
    /// 拉取广告 
    /// </summary>
    public void FetchAD()
    {
        SAdInfo info = new SAdInfo();
        info.os = new Sos();
        info.os.platformid = 0 ;
        info.os.version =Singleton.Instance.m_GSdk.GetSystemVersion();
        info.app = new Sapp();
        info.app.appid = SystemData.Instanced.m_PackageName;//包名
        info.app.version =Singleton.Instance.m_GSdk.GetAppVersion();
        info.device = new Sdevice();
        info.device.deviceid = Singleton.Instance.m_GSdk.GetDeviceGAID();

        string str = JsonUtility.ToJson(info);
        byte[] b = Encoding.Default.GetBytes(str);
        Base64Encoder encoder = new Base64Encoder();
        string dataStr = encoder.GetEncoded(b);
        Singleton.Instance.m_SmallAdMgr.m_ServerCommunication.SendPost(EPostType.FetchAD, dataStr);
    }

    /// <summary>
    /// 上传广告信息
    /// </summary>
    public void ReportAD(SAD_Report_Info info)
    {
        _reportList.Add(info);

        SAD_Report_Infos infos = new SAD_Report_Infos();
        // The array is rebuilt from the whole list, so events not yet acknowledged are sent again
        // along with the new one.
        infos.datas = _reportList.ToArray();
        string str = JsonUtility.ToJson(infos);
        byte[] b = Encoding.Default.GetBytes(str);
        Base64Encoder encoder = new Base64Encoder();
        string dataStr = encoder.GetEncoded(b);
        Singleton.Instance.m_SmallAdMgr.m_ServerCommunication.SendPost(EPostType.Report, dataStr);
    }

    
    public void VideoDownloadSuccessful()
    {
        // Persists the downloaded ad's identifier so a later fetch of the same ad can skip the
        // download.
        Singleton.Instance.m_SmallAdMgr._windowsADIdentifier = selectInfo.identifier;
        _networkADInfo = selectInfo;
        // SAD_CB_Info is a class, so overwriting mediaurl with the local path also changes
        // selectInfo.
        _networkADInfo.mediaurl = Singleton.Instance.m_SmallAdMgr.m_DownLoadLogic._filePath;
    }

    /// <summary>
    /// 拉取广告回调
    /// </summary>
    public void CB_FetchAD(string str)
    {
        adLists = JsonUtility.FromJson<SAD_CB_Infos>(str);
        // When several entries match, the last one wins; selectInfo is not reset, so a choice from
        // an earlier fetch survives a reply with no match.
        for(int i= 0;i< adLists.datas.Length;i++)
        {
            if(adLists.datas[i].productid == "normerio.bump.ball.thunder.color")
            {
                selectInfo = adLists.datas[i];
            }
        }
        //没有本游戏要推的广告
        if (selectInfo == null)
            return;

        // A matching stored identifier plus an existing file reuses the cached video; otherwise a
        // download starts from the ad's media URL.
        if(Singleton.Instance.m_SmallAdMgr._windowsADIdentifier == selectInfo.identifier && Singleton.Instance.m_SmallAdMgr.m_DownLoadLogic.IsFileExist())
        {
            _networkADInfo = selectInfo;
            _networkADInfo.mediaurl = Singleton.Instance.m_SmallAdMgr.m_DownLoadLogic._filePath;
        }
        else
        {
            Singleton.Instance.m_SmallAdMgr.m_DownLoadLogic.DownloadVideo(selectInfo.mediaurl);
        }
    }

    /// <summary>
    /// 上传广告信息回调
    /// </summary>
    public void CB_Report(string str)
    {
        SAD_CB_Report_Info cb = JsonUtility.FromJson<SAD_CB_Report_Info>(str);
        // The code is compared as a string; any other value keeps the queue for the next report.
        if(cb.code == "200")
        {
            _reportList.Clear();
        }
        else
        {
            
        }
    }
}

[Serializable]
public class SAdInfo
{
    public Sos os;
    public Sapp app;
    public Sdevice device;
}
[Serializable]
public class Sos
{
    public int platformid;
    public string version;
}
[Serializable]
public class Sapp
{
    public string appid;
    public string version;
}
[Serializable]
public class Sdevice
{
    public string deviceid;
}
[Serializable]
public class SAD_CB_Info
{
    public string identifier;
    public string productid;
    public string productname;
    public string producticon;
    public string mediaurl;
    public string clickurl;
    public int adtype;
}
[Serializable]
public class SAD_CB_Infos
{
    public SAD_CB_Info[] datas;
}
[Serializable]
public class SAD_Report_Info
{
    public string adid;
    public string appid;
    public int eventtype;
    public long createtime;
    public string position;

    /// <summary>
    /// Each event stamps the current package name and time when constructed, so the ad manager must
    /// exist before any event is made.
    /// </summary>
    public SAD_Report_Info()
    {
        appid = Singleton.Instance.m_SmallAdMgr.m_CurPackageName;
        createtime = TimeUtil.GetNowTimeFrom1970();
    }
}
[Serializable]
public class SAD_Report_Infos
{
    public SAD_Report_Info[] datas;
}
[Serializable]
public class SAD_CB_Report_Info
{
    public string code;
    public string message;
}
