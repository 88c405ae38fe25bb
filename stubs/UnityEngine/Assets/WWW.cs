// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP GET run in the background. A coroutine
// that yields it waits until it is done (it is an enumerator that keeps going while the request runs).
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        private volatile bool done;
        private string textValue = "";
        private string errorValue;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        string body = await response.Content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode)
                        {
                            textValue = body;
                        }
                        else
                        {
                            errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    errorValue = e.GetBaseException().Message;
                }
                done = true;
            });
        }

        public bool isDone
        {
            get { return done; }
        }

        // The body as text once done; empty before that or on failure.
        public string text
        {
            get { return done ? textValue : ""; }
        }

        // Null while running and on success; the reason once the request failed.
        public string error
        {
            get { return done ? errorValue : null; }
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        bool IEnumerator.MoveNext()
        {
            return !done;
        }

        void IEnumerator.Reset()
        {
        }
    }
}
