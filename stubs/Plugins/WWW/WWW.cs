// Stand-in for UnityEngine.WWW (Unity engine): a GET request made on a background task with HttpClient
// (through the process's proxy setting to the local replacement, see LocalServices); a coroutine yielding it
// waits until it is done. The simulated clock runs far ahead of real time, so the frame that polls it waits
// for the reply (up to 10 s of real time) instead of letting simulated seconds pass meanwhile.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string requestUrl;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task fetch;
        volatile bool done;
        string responseText = string.Empty;
        string responseError;

        public WWW(string url)
        {
            requestUrl = url;
            // The host normally starts the local replacement first; starting it here too keeps the
            // request from ever leaving the machine.
            LocalServices.Start();
            fetch = Task.Run(Fetch);
        }

        async Task Fetch()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage resp = await client.GetAsync(requestUrl, cancel.Token).ConfigureAwait(false))
                {
                    byte[] data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    responseText = System.Text.Encoding.UTF8.GetString(data);
                    if (!resp.IsSuccessStatusCode) responseError = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                responseError = e.Message;
            }
            done = true;
        }

        public bool isDone { get { return done; } }
        /// <summary>The reply body as text; empty until done.</summary>
        public string text { get { return done ? responseText : string.Empty; } }
        /// <summary>null on success, else what went wrong.</summary>
        public string error { get { return done ? responseError : null; } }

        public override bool keepWaiting
        {
            get
            {
                if (!done) fetch.Wait(TimeSpan.FromSeconds(10));
                return !done;
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
