// Stand-in for Mono.Android: Android.Webkit (no page is fetched) and Android.Graphics.
using System;
using System.Buffers.Binary;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : View
    {
        internal string url;
        WebViewClient client;

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public void LoadUrl(string url)
        {
            this.url = url;
            var phone = Context.phone;
            phone.Post(() =>
            {
                client?.OnPageStarted(this, url, null);
                phone.Post(() => client?.OnPageFinished(this, url));
            });
        }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void ClearHistory()
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool SaveFormData { get; set; }
        public bool SavePassword { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>
        /// The body is empty, so no cookies are removed; Android clears every cookie.
        /// </summary>
        public void RemoveAllCookie()
        {
        }

        public void RemoveSessionCookie()
        {
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public static class BitmapFactory
    {
        static readonly byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Only PNG data is accepted, and only its width and height header fields are read;
            // Android also decodes other formats and the pixels.
            if (data == null || length < 24 || !data.AsSpan(offset, 8).SequenceEqual(png))
            {
                return null;
            }
            return new Bitmap(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(offset + 16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(offset + 20)));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
