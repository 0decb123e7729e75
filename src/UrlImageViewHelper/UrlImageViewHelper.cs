using System;
using System.Net.Http;
using Android.Graphics;
using Android.Widget;

namespace UrlImageViewHelper {
	public static class UrlImageViewExtensions {
		/// <summary>
		/// Downloads the image and sets it on the view back on the UI thread. An image that can't
		/// be had leaves the view as it is.
		/// </summary>
		public static async void SetUrlDrawable(this ImageView imageView, string url) {
			try {
				using (var client = new HttpClient()) {
					var data = await client.GetByteArrayAsync(url);
					imageView.SetImageBitmap(BitmapFactory.DecodeByteArray(data, 0, data.Length));
				}
			} catch (Exception e) {
				Android.Util.Log.Debug("UrlImageViewHelper", url + ": " + e.Message);
			}
		}
	}
}
