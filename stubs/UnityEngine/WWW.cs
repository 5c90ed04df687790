// Stand-in of the Unity engine: WWW, a real HTTP GET through HttpClient (which honours http_proxy).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Starts a GET at once; a coroutine that yields it resumes when it is done.</summary>
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true }) { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task task;
        volatile bool done;
        string _error;
        Dictionary<string, string> _headers = new Dictionary<string, string>();

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(url));
        }

        async Task Fetch(string address)
        {
            try
            {
                using var resp = await client.GetAsync(address).ConfigureAwait(false);
                var headers = new Dictionary<string, string>();
                headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                foreach (var h in resp.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                _headers = headers;
                if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                _error = e.InnerException?.Message ?? e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public bool isDone => done;

        /// <summary>Null on success, else what went wrong.</summary>
        public string error => done ? _error : null;

        /// <summary>Response headers, keys in upper case (and STATUS).</summary>
        public Dictionary<string, string> responseHeaders => done ? _headers : new Dictionary<string, string>();
    }
}
