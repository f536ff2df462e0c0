/*
 * Downloads an ad video from a URL into the app's persistent data folder and reports success to
 * the ad window. Init must run before DownloadVideo, since DownloadVideo builds the target file
 * from the path Init sets. The download runs as a coroutine hosted by the small-ad manager because
 * this class is not a MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

public class GL_DownloadLogic 
{
    public string _filePath;//文件路径
    private FileInfo _file;

    public void Init(string path)
    {
        _filePath = Application.persistentDataPath + "/" + path;
    }

    /// <summary>
    /// 下载广告视频
    /// </summary>
    /// <param name="path"> 视频地址 </param>
    public void DownloadVideo(string path)
    {
        _file = new FileInfo(_filePath);
        Singleton.Instance.m_SmallAdMgr.StartCoroutine(DownFile(path));
    }

    IEnumerator DownFile(string url)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            // A failed request is only logged: no file is written and the ad window is not told.
            if (www.isNetworkError || www.isHttpError) //这表示有错误，这时就会输出错误提示
            {
                Debug.Log(www.error);
            }
            else //没有错误下载完毕，这是就该执行创建我们指定路径的文件工作
            {
                Debug.LogError("~~~广告视频下载成功");
                byte[] bytes = www.downloadHandler.data;
                CreateFile(bytes);
                Singleton.Instance.m_SmallAdMgr.m_WindowAD.VideoDownloadSuccessful();
            }
        }
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    void CreateFile(byte[] bytes)
    {
        // FileInfo.Create overwrites any earlier file at the same path.
        Stream sw = _file.Create();
        sw.Write(bytes, 0, bytes.Length);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// 是否存在本地文件
    /// </summary>
    /// <returns></returns>
    public bool IsFileExist()
    {
        if (File.Exists(_filePath))
        {
            return true;
        }
        return false;
    }
}
