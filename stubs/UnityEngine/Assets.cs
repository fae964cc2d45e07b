// Stand-in for the Unity engine's assets and downloads: textures, sprites, the web camera, WWW and asset bundles.
// WWW downloads with the same web client as the game, so http_proxy applies. An asset bundle here is a text file
// of lines "GameObject NAME" or "Material NAME" that gives blank placeholder assets.
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public struct WebCamDevice
    {
        public string name { get; set; }
        public bool isFrontFacing { get; set; }
    }

    // The stand-in camera: a fixed 1280x720 picture, turned 90 degrees and mirrored.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => Host.webCams;
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 90;
        public bool videoVerticallyMirrored => true;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            name = deviceName;
            width = 1280;
            height = 720;
        }

        public void Play() => isPlaying = true;
    }

    public class AssetBundle : Object
    {
        private Object[] assets;

        internal static AssetBundle FromText(string text)
        {
            var bundle = new AssetBundle();
            bundle.assets = text.Split('\n').Select(l => l.Trim().Split(' ', 2)).Where(p => p.Length == 2).Select(p => p[0] switch
            {
                "GameObject" => Host.MakeAsset(new GameObject(p[1], typeof(MeshRenderer))),
                "Material" => (Object)new Material { name = p[1] },
                _ => null,
            }).Where(a => a != null).ToArray();
            return bundle;
        }

        public Object[] LoadAllAssets() => assets;
    }

    public class WWW : IDisposable
    {
        private readonly byte[] bytes = new byte[0];
        private AssetBundle bundle;

        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1;
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle assetBundle => error != null ? null : bundle ??= AssetBundle.FromText(text);

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (var client = new WebClient()) bytes = client.DownloadData(url);
            }
            catch (WebException e)
            {
                error = e.Message;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        // The download is already read into memory; there is nothing native to release.
        public void Dispose()
        {
        }

        // Reads the picture's size from its PNG header.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (bytes.Length < 24 || Encoding.ASCII.GetString(bytes, 1, 3) != "PNG") return;
            texture.width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
            texture.height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            texture.name = url.Substring(url.LastIndexOf('/') + 1);
        }
    }
}
