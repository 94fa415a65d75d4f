// Stand-in for UnityHTTP's HTTP.Request and HTTP.Response: the form is sent with HttpClient off the
// main thread (a POST as a url-encoded form, a GET with the fields in the query) and Send's callback
// runs on the engine's main loop; response stays null when no reply came.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public class Response
    {
        public string Text { get; private set; }

        public Response(string text)
        {
            Text = text;
        }
    }

    public class Request
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public Response response;

        readonly string method;
        readonly string uri;
        readonly WWWForm form;

        public Request(string method, string uri, WWWForm form)
        {
            this.method = method;
            this.uri = uri;
            this.form = form;
        }

        public void Send(Action<Request> callback)
        {
            Task.Run(async () =>
            {
                try
                {
                    FormUrlEncodedContent content = new FormUrlEncodedContent(form != null ? form.Fields : new List<KeyValuePair<string, string>>());
                    HttpResponseMessage reply;
                    if (string.Equals(method, "get", StringComparison.OrdinalIgnoreCase))
                    {
                        string query = await content.ReadAsStringAsync();
                        reply = await client.GetAsync(query.Length > 0 ? uri + "?" + query : uri);
                    }
                    else
                    {
                        reply = await client.PostAsync(uri, content);
                    }
                    response = new Response(await reply.Content.ReadAsStringAsync());
                }
                catch (Exception ex)
                {
                    Debug.Log("HTTP " + uri + ": " + ex.Message);
                    response = null;
                }
                if (callback != null)
                {
                    PlayerLoop.Post(() => callback(this));
                }
            });
        }
    }
}
