/*
 * Declares a callback that receives an image view, its loaded drawable, the URL and a cache flag.
 */
using Android.Widget;
using Android.Graphics.Drawables;

namespace UrlImageViewHelper {
	public interface IUrlImageViewCallback {
	    void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache);
	}
}
