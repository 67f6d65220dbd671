// Stand-in for the Unity engine's web requests (UnityEngine.WWW, WWWForm): a real HTTP GET; WWW_BASE_URL, when set,
// replaces the scheme, host and port of every request. Not the engine: just enough for the game's scripts to run here.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task request;
        private string body = "";
        private string failure;

        public WWW(string url)
        {
            request = Fetch(Redirect(url));
        }

        public bool isDone { get { return request.IsCompleted; } }

        // The response body once done ("" before, or after an error).
        public string text { get { return isDone && failure == null ? body : ""; } }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        private static string Redirect(string url)
        {
            string setting = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            Uri target, baseUri;
            if (string.IsNullOrEmpty(setting) || !Uri.TryCreate(url, UriKind.Absolute, out target) || !Uri.TryCreate(setting, UriKind.Absolute, out baseUri))
                return url;
            UriBuilder builder = new UriBuilder(target) { Scheme = baseUri.Scheme, Host = baseUri.Host, Port = baseUri.Port };
            return builder.Uri.ToString();
        }
    }

    // Form fields for a POST; nothing here posts one, so the fields are not kept.
    public sealed class WWWForm
    {
        public void AddField(string fieldName, string value) { }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { }
    }
}
