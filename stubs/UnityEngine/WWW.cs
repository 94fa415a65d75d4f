// Stand-in for Unity's UnityEngine.WWW and WWWForm: a download with HttpClient on a pool thread (a coroutine
// that yields it waits until isDone), and the form fields that the HTTP stand-in posts.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// WWW starts its GET on a pool thread when built; error, bytes and texture read null until the
    /// volatile done flag is set. Unlike Unity, whose Dispose aborts a running download, Dispose
    /// here does nothing.
    /// </summary>
    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public IReadOnlyList<KeyValuePair<string, string>> Fields
        {
            get { return fields; }
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool done;
        private string failure;
        private byte[] data;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await Client.GetAsync(url);
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        data = body;
                    }
                    else
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public string url { get; }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done ? data : null; }
        }

        public string text
        {
            get { return done && data != null ? System.Text.Encoding.UTF8.GetString(data) : ""; }
        }

        // A blank texture when bytes arrived (nothing decodes images here).
        public Texture2D texture
        {
            get { return done && data != null ? new Texture2D(8, 8) : null; }
        }

        public void Dispose()
        {
        }
    }
}
