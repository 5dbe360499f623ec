/*
 * Shows a UniWebView with its toolbar turned on, loaded either from the streaming-asset path built
 * from fileName or from the HTML held in htmlText. Both public loaders get their view from
 * CreateWebView, so repeated calls keep working on the same "WebView" object rather than adding
 * new ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalHTMLSceneManager : MonoBehaviour 
{

	public string fileName;
	public string htmlText;

	//---------------------------------------------------------------------
	public void LoadFromFile() 
    {
		UniWebView webView = CreateWebView();
		webView.url = UniWebViewHelper.streamingAssetURLForPath(fileName);        
        	webView.Load();
        	webView.Show();
	}	

	public void LoadFromText() 
    {

		UniWebView webView = CreateWebView();
		webView.LoadHTMLString( htmlText, null);
		webView.Show();
	}	

	/// <summary>
	/// An existing "WebView" object is reused, with its UniWebView component if it has one.
	/// </summary>
	private UniWebView CreateWebView()
	{
		GameObject go = GameObject.Find("WebView");
		if (go == null) {
			go = new GameObject("WebView");
		}
		UniWebView webView = go.GetComponent<UniWebView>();
		if (webView == null) {
			webView = go.AddComponent<UniWebView>();
		}
		webView.toolBarShow= true;
		return webView;

	}




}
