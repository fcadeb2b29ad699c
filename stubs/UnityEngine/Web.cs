// Stand-in for UnityEngine.WWW: a real HTTP GET, started when it is made, through one shared
// HttpClient (its default handler honours the HTTP_PROXY / HTTPS_PROXY settings). A coroutine that
// yields it waits until the answer has come: the frame that checks it waits for the answer (up to
// 10 s of real time), as frames here take no real time.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_IsDone;
        readonly Task m_Fetch;

        public WWW(string url) { m_Fetch = Fetch(url); }

        async Task Fetch(string url)
        {
            try
            {
                using var response = await s_Client.GetAsync(url).ConfigureAwait(false);
                bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public bool isDone => m_IsDone;
        public override bool keepWaiting => !m_Fetch.Wait(TimeSpan.FromSeconds(10));
        /// <summary>The answer's body; null until done.</summary>
        public byte[] bytes { get; private set; }
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        /// <summary>Null on success; otherwise the HTTP status or the failure's message.</summary>
        public string error { get; private set; }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
