using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// A web page shown in a native web view over the game, within the margins it is given. The
	/// page's messages come as CallFromJSEvent, and CallOnLoadedEvent with the URL once a page has
	/// loaded. The web view lives on this object and is hidden when this is disabled.
	/// </summary>
	public abstract class UIWebView : MonoBehaviour {

		protected WebViewObject webViewObject;

		public event MethodString CallOnLoadedEvent;
		public event MethodString CallFromJSEvent;

		protected virtual void Awake()
		{
			webViewObject = gameObject.AddComponent<WebViewObject>();
			webViewObject.Init(
				cb: msg => { if (CallFromJSEvent != null) CallFromJSEvent(msg); },
				ld: url => { if (CallOnLoadedEvent != null) CallOnLoadedEvent(url); });
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
			webViewObject.SetVisibility(false);
		}

		/// <summary>
		/// Distances in screen pixels from the left, top, right and bottom edges.
		/// </summary>
		public void SetMargin(int left, int top, int right, int bottom)
		{
			webViewObject.SetMargins(left, top, right, bottom);
		}

		/// <summary>
		/// Starts loading the page; CallOnLoadedEvent tells when it has loaded.
		/// </summary>
		public void LoadUrlAsync(string url)
		{
			webViewObject.LoadURL(url);
		}
	}
}
