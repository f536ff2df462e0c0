// Stand-in for UnityEngine.Networking.UnityWebRequest, handing on to HttpClient (which honours the
// standard proxy setting).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The request starts at once on one shared HttpClient, and the operation reports done when
    /// that task finishes, so the body, code and error are set only after that.
    /// </summary>
    public class DownloadHandler
    {
        internal byte[] m_Data;

        public byte[] data { get { return m_Data; } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task m_Task;

        public override bool isDone { get { return m_Task.IsCompleted; } }

        internal override bool Settle()
        {
            m_Task.Wait(TimeSpan.FromSeconds(30));
            return isDone;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        static HttpClient s_Client = new HttpClient();

        string m_Url;
        long m_ResponseCode;
        string m_Error;
        bool m_NetworkError;

        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { m_Url = uri }; }

        public string error { get { return m_Error; } }
        public bool isNetworkError { get { return m_NetworkError; } }
        public bool isHttpError { get { return m_ResponseCode >= 400; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { m_Task = Fetch() };
        }

        async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(m_Url))
                {
                    m_ResponseCode = (long)response.StatusCode;
                    downloadHandler.m_Data = await response.Content.ReadAsByteArrayAsync();
                    if (m_ResponseCode >= 400)
                    {
                        m_Error = "HTTP/1.1 " + m_ResponseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                m_NetworkError = true;
                m_Error = ex.Message;
            }
        }

        public void Dispose() { }
    }
}
