// Stand-in for the Pomelo Unity client's PomeloClient, over plain TCP. A request is the project's
// Protocol.encode text sent as UTF-8 behind a 4-byte big-endian length; the server answers with
// length-prefixed JSON: {"id":N,"body":{...}} to a request, {"route":R,"body":{...}} for a push.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SimpleJson;
using UnityEngine;

namespace pomeloUnityClient
{
    public class PomeloClient
    {
        readonly object sync = new object();
        readonly Dictionary<int, KeyValuePair<string, Action<JsonObject>>> pending = new Dictionary<int, KeyValuePair<string, Action<JsonObject>>>();
        readonly Dictionary<string, Action<JsonObject>> handlers = new Dictionary<string, Action<JsonObject>>();
        readonly ManualResetEventSlim constructed = new ManualResetEventSlim();
        TcpClient tcp;
        NetworkStream stream;
        int lastId;
        bool closed;

        /// <summary>Connects to "host:port" on its own thread; the callback runs on the main loop once connected.</summary>
        public PomeloClient(string url, Action callback)
        {
            int colon = url.LastIndexOf(':');
            string host = url.Substring(0, colon);
            int port = int.Parse(url.Substring(colon + 1));
            Thread thread = new Thread(() => Run(host, port, callback));
            thread.IsBackground = true;
            thread.Start();
            constructed.Set();
        }

        void Run(string host, int port, Action callback)
        {
            try
            {
                TcpClient client = new TcpClient();
                client.Connect(host, port);
                lock (sync)
                {
                    if (closed)
                    {
                        client.Close();
                        return;
                    }
                    tcp = client;
                    stream = client.GetStream();
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Pomelo connect " + host + ":" + port + ": " + ex.Message);
                return;
            }
            constructed.Wait();
            if (callback != null)
            {
                PlayerLoop.Post(callback);
            }
            try
            {
                while (true)
                {
                    byte[] header = ReadExactly(4);
                    int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                    Dispatch(SimpleJson.SimpleJson.Parse(Encoding.UTF8.GetString(ReadExactly(length))));
                }
            }
            catch (Exception ex)
            {
                if (!closed)
                {
                    Debug.Log("Pomelo connection closed: " + ex.Message);
                }
            }
        }

        byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return buffer;
        }

        void Dispatch(JsonObject message)
        {
            if (message.ContainsKey("id") && message["id"] != null)
            {
                int id = int.Parse(message["id"].ToString());
                KeyValuePair<string, Action<JsonObject>> request;
                lock (sync)
                {
                    if (!pending.TryGetValue(id, out request))
                    {
                        return;
                    }
                    pending.Remove(id);
                }
                JsonObject body = message["body"] as JsonObject ?? new JsonObject();
                body["route"] = request.Key;
                request.Value(body);
            }
            else
            {
                Action<JsonObject> handler;
                lock (sync)
                {
                    handlers.TryGetValue(message["route"].ToString(), out handler);
                }
                if (handler != null)
                {
                    handler(message);
                }
            }
        }

        public void request(string route, JsonObject msg, Action<JsonObject> action)
        {
            byte[] payload;
            lock (sync)
            {
                if (stream == null)
                {
                    Debug.Log("Pomelo request " + route + " before the connection is up");
                    return;
                }
                lastId++;
                pending[lastId] = new KeyValuePair<string, Action<JsonObject>>(route, action);
                payload = Encoding.UTF8.GetBytes(Protocol.encode(lastId, route, msg));
                byte[] frame = new byte[4 + payload.Length];
                frame[0] = (byte)(payload.Length >> 24);
                frame[1] = (byte)(payload.Length >> 16);
                frame[2] = (byte)(payload.Length >> 8);
                frame[3] = (byte)payload.Length;
                Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
                try
                {
                    stream.Write(frame, 0, frame.Length);
                }
                catch (Exception ex)
                {
                    Debug.Log("Pomelo request " + route + ": " + ex.Message);
                }
            }
        }

        public void On(string eventName, Action<JsonObject> action)
        {
            lock (sync)
            {
                // A second handler for the same event replaces the first here; Pomelo's client
                // keeps both.
                handlers[eventName] = action;
            }
        }

        public void disconnect()
        {
            lock (sync)
            {
                closed = true;
                if (tcp != null)
                {
                    tcp.Close();
                }
                pending.Clear();
                handlers.Clear();
            }
        }
    }
}
