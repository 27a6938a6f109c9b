// Stand-in for Unity's UI, events and web request modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.Networking). Not Unity's code.
using System;
using System.IO;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.Networking
{
    // Reads a local file, named by its path or a file:// address.
    public class UnityWebRequest : IDisposable
    {
        public string url;
        public string error;
        public bool isNetworkError;
        public bool isHttpError;
        internal byte[] data;

        public UnityWebRequest SendWebRequest()
        {
            try
            {
                // Reads the file at once and returns the request itself, unlike Unity, where
                // SendWebRequest starts an asynchronous download and returns an operation.
                data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return this;
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest { url = uri };
        }
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www)
        {
            return new Texture2D { name = Path.GetFileName(www.url), bytes = www.data };
        }
    }
}
