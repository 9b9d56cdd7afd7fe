/*
 * Stand-in for the LeanLoader asset package, which no registry serves: real HTTP through HttpClient
 * (GET, or a form POST of setPostParams), with onLoad/onError delivered on EngineHost's frames.
 * The environment variable GAME_SERVER_URL (e.g. http://localhost:5080/) replaces the scheme and
 * host of the game's URLs, so they reach a server on this machine.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class LLOptions
{
    internal Action<string> onLoad;
    internal Action<Texture2D> onLoadTexture;
    internal Action<string> onError;
    internal bool useCache = true, useCacheAsBackup = true;
    internal Dictionary<string, object> postParams;

    public LLOptions setOnLoad(Action<string> onLoad) { this.onLoad = onLoad; return this; }
    public LLOptions setOnLoad(Action<Texture2D> onLoad) { onLoadTexture = onLoad; return this; }
    public LLOptions setOnError(Action<string> onError) { this.onError = onError; return this; }
    public LLOptions setUseCache(bool useCache) { this.useCache = useCache; return this; }
    public LLOptions setUseCacheAsBackup(bool useCacheAsBackup) { this.useCacheAsBackup = useCacheAsBackup; return this; }
    public LLOptions setPostParams(Dictionary<string, object> postParams) { this.postParams = postParams; return this; }
}

public class LeanLoading
{
    public string url;
    public bool isDone;
}

public static class LeanLoader
{
    public const string ServerSetting = "GAME_SERVER_URL";
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

    public static LeanLoading load(string url, LLOptions options)
    {
        LeanLoading loading = new LeanLoading { url = MapUrl(url) };
        byte[] cached;
        lock (cache) cache.TryGetValue(loading.url, out cached);
        if (options.useCache && cached != null && options.postParams == null)
        {
            EngineHost.mainThread.Enqueue(() => Deliver(loading, options, cached, null));
            return loading;
        }
        Interlocked.Increment(ref EngineHost.pendingRequests);
        Task.Run(async () =>
        {
            byte[] body = null;
            string error = null;
            try
            {
                HttpResponseMessage response = options.postParams == null
                    ? await client.GetAsync(loading.url)
                    : await client.PostAsync(loading.url, new FormUrlEncodedContent(Form(options.postParams)));
                if (response.IsSuccessStatusCode) body = await response.Content.ReadAsByteArrayAsync();
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
            if (body != null && options.postParams == null) lock (cache) cache[loading.url] = body;
            if (error != null && options.useCacheAsBackup) lock (cache) if (cache.TryGetValue(loading.url, out body)) error = null;
            EngineHost.mainThread.Enqueue(() => Deliver(loading, options, body, error));
            Interlocked.Decrement(ref EngineHost.pendingRequests);
        });
        return loading;
    }

    static void Deliver(LeanLoading loading, LLOptions options, byte[] body, string error)
    {
        loading.isDone = true;
        if (error != null)
        {
            if (options.onError != null) options.onError(error);
            return;
        }
        if (options.onLoad != null) options.onLoad(System.Text.Encoding.UTF8.GetString(body));
        if (options.onLoadTexture != null)
        {
            Texture2D texture = new Texture2D(2, 2);
            if (texture.LoadImage(body)) options.onLoadTexture(texture);
            else if (options.onError != null) options.onError("not an image: " + loading.url);
        }
    }

    static List<KeyValuePair<string, string>> Form(Dictionary<string, object> postParams)
    {
        List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
        foreach (KeyValuePair<string, object> p in postParams) form.Add(new KeyValuePair<string, string>(p.Key, Convert.ToString(p.Value)));
        return form;
    }

    static string MapUrl(string url)
    {
        string server = Environment.GetEnvironmentVariable(ServerSetting);
        if (string.IsNullOrEmpty(server)) return url;
        return server.TrimEnd('/') + new Uri(url).PathAndQuery;
    }
}
