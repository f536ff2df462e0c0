/*
 * Sends Base64-wrapped JSON to the game server by blocking HTTP POST and routes each decoded reply
 * by request type. UploadScore, FetchScores and the ad code build and encode a payload and call
 * SendPost, which picks the endpoint with GetURL, writes the body, reads the whole reply on the
 * calling thread and hands it to ParseCallBack. Fetch replies go to the caller's action as
 * SUserInfoList; ad replies go to the window-ad object held by the singleton's ad manager.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System.Text;
using Base64ForRedoFS;
using System;
using System.Collections.Generic;

public class GL_ServerCommunication
{
    string _baseURL = "http://game-server.example";

    public GL_ServerCommunication()
    {

    }

    public void SendPost(EPostType type, string postDataJson,System.Action<SUserInfoList> action = null)
    {
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(GetURL(type));
        httpWebRequest.Method = "POST";
        httpWebRequest.ContentType = "application/json;charset=UTF-8";
        // Length counts characters, which matches the bytes written because every caller passes
        // Base64 text and the writer uses ASCII.
        httpWebRequest.ContentLength = postDataJson.Length;
        StreamWriter writer = new StreamWriter(httpWebRequest.GetRequestStream(), Encoding.ASCII);
        writer.Write(postDataJson);
        writer.Flush();
        writer.Close();
        HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
        string encoding = httpWebResponse.ContentEncoding;

        if (encoding == null || encoding.Length < 1)
        {
            encoding = "UTF-8"; //默认编码
        }

        StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding(encoding));
        string str = reader.ReadToEnd();
        reader.Close();
        httpWebResponse.Close();

        ParseCallBack(str, type, action);
    }

    string GetURL(EPostType type)
    {
        if (type == EPostType.Upload)
        {
            return _baseURL + "/game/leboard/uploadScore";
        }
        else if (type == EPostType.Fetch)
        {
            return _baseURL + "/game/leboard/fetchScores";
        }
        else if (type == EPostType.FetchAD)
        {
            return _baseURL + "/support/ad/advertising/fetch";
        }
        else if (type == EPostType.Report)
        {
            return _baseURL + "/support/events/ad/report";
        }
        else
        {
            return string.Empty;
        }
    }

    void ParseCallBack(string str, EPostType type, System.Action<SUserInfoList> action = null)
    {
        Base64Encoder.Base64Decoder decoder = new Base64Encoder.Base64Decoder();
        // Replies are Base64 too: they are decoded to bytes and then read with the platform
        // default encoding, the same one requests are built with.
        byte[] b = decoder.GetDecoded(str);

        str = Encoding.Default.GetString(b);
        Debug.LogError("~~~服务器回调: " + type + "   " + str);

        // Upload replies are only logged, and the action is invoked only for Fetch.
        if (type == EPostType.Fetch)
        {
            SUserInfoList userInfos = JsonUtility.FromJson<SUserInfoList>(str);
            if (action != null)
            {
                action(userInfos);
            }
        }
        else if (type == EPostType.Upload)
        {

        }
        else if (type == EPostType.FetchAD)
        {
            Singleton.Instance.m_SmallAdMgr.m_WindowAD.CB_FetchAD(str);
        }
        else if (type == EPostType.Report)
        {
            Singleton.Instance.m_SmallAdMgr.m_WindowAD.CB_Report(str);
        }
    }

    public void UploadScore(string platformId, int bestScore,System.Action<SUserInfoList> action = null)
    {
        SUserinfo u = new SUserinfo();
        u.platformid = platformId;
        u.score = bestScore;
        string str = JsonUtility.ToJson(u);
        // The JSON goes through the platform default encoding and then Base64, mirroring how
        // ParseCallBack unpacks replies.
        byte[] b = Encoding.Default.GetBytes(str);

        Base64Encoder encoder = new Base64Encoder();
        string dataStr = encoder.GetEncoded(b); 

        SendPost(EPostType.Upload, dataStr,action);
    }

    public void FetchScores(List<string> platformIds,System.Action<SUserInfoList> action = null)
    {
        // A null or empty id list returns without a request, so the action is never called.
        if(platformIds == null || platformIds.Count == 0)
        {
            return;
        }

        SUserInfoList list = new SUserInfoList();
        // Only platformid is filled in; appid and score keep their defaults.
        list.data = new SUserinfo[platformIds.Count];

        for (int i = 0;i< platformIds.Count;i++)
        {
            list.data[i] = new SUserinfo();
            list.data[i].platformid = platformIds[i];
        }
 
        string str =JsonUtility.ToJson(list);
        byte[] b = Encoding.Default.GetBytes(str);
        Base64Encoder encoder = new Base64Encoder();
        string dataStr = encoder.GetEncoded(b);
        SendPost(EPostType.Fetch, dataStr,action);
    }
}

/// <summary>
/// One leaderboard row for JsonUtility; field names are the JSON keys, so renaming one changes the
/// payload.
/// </summary>
[Serializable]
public class SUserinfo
{
    public string appid;
    public string platformid;
    public int score;
}

/// <summary>
/// Wraps the array because JsonUtility cannot serialize a bare top-level array.
/// </summary>
[Serializable]
public class SUserInfoList
{
    public SUserinfo[] data;
}
