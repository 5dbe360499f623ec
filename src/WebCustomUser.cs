/*
 * Drives the custom-sets web page in a UniWebView. ClickedAddNewSets either drops to offline mode
 * or loads linkPage with the stored set ids and logs an analytics event. While enabled, the view's
 * messages and load events are handled here. A "getSets" message starts the GetSets download
 * chain. A "close" message clicks menu button 0 and loads the ParentUserCustom scene. Every load
 * start re-sends the header and stores any set_hash query value as the auth hash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class WebCustomUser : MonoBehaviour {

    public string linkPage;
    public UniWebView Uwebview;
    public ParentMenu parentMenu;
    bool isLoadPage=false;
    bool isSets=false;
    bool isQuestion=false;

    public void ClickedAddNewSets()
    {
		// With no network, or with the internet state offline or disabled, no page is loaded and
		// offline mode starts almost at once.
		if(Application.internetReachability==NetworkReachability.NotReachable || StateManager.instance.isInternet==Enums.IsInternet.offline || StateManager.instance.isInternet == Enums.IsInternet.disable) {
			parentMenu.LoadOfflineMode(.01f);
		} else {
	        // Only the online state loads the page; any other state not caught above just reaches
	        // the log line.
	        if (StateManager.instance.isInternet == Enums.IsInternet.online) {
	            // setup_ids in linkPage is set to the ids of the sets already stored, so the page
	            // knows what the app holds.
	            string newurl = StaticMethods.CompareUrlArg(linkPage, "setup_ids", SqliteManager.instance.GetAllIdSets());
	            parentMenu.LoadOfflineMode(4f);
	            Uwebview.SetHeaderField("mobile-agent", "forestV1");
	            Uwebview.Load(newurl);
	            Uwebview.Show();

	            Dictionary<string, object> usCustomUserParams = new Dictionary<string, object>();
	            usCustomUserParams["CustomUser_clicked"] = "CustomUser_opened";

	            Dictionary<string, string> union3Parmams = new Dictionary<string, string>();
	            union3Parmams["CustomUser_clicked"] = "CustomUser_opened";

	            Analytics.CustomEvent("CustomUser_Us", usCustomUserParams);
	        }
		}
        Debug.Log("Clicked");
    }

    void OnEnable()
    {
        // Handlers are attached on enable and removed on disable, so enable cycles never stack
        // duplicate handlers.
        Uwebview.OnReceivedMessage += OnReceivedMessage;
        Uwebview.OnLoadBegin += LoadBeginDelegate;
        Uwebview.Hide();

    }





    void OnDisable()
    {
        Uwebview.OnReceivedMessage -= OnReceivedMessage;
        Uwebview.OnLoadBegin -= LoadBeginDelegate;
    }
    void HideUniWebView()
    {
        Uwebview.Hide();
        SceneManager.LoadScene("ParentUserCustom");
    }

    /// <summary>
    /// Two-step download chain. Step 0 fetches the questions for idSets and stores them, then
    /// starts step 1, which fetches the sets, stores them and reloads the page. A request error at
    /// either step is logged, gives the toolbar back and ends the chain.
    /// </summary>
    IEnumerator GetSets(string url, int number, int idSets, UniWebView uniWebV)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log(www.error);
            uniWebV.ShowToolBar(true);
        }
        else
        {
            //Show results as text
            string answerRequest = www.downloadHandler.text;

            if (number == 0)
            {
                //Set in base;
                SqliteManager.instance.InsertOrReplaceQuestion(answerRequest);
                StartCoroutine(GetSets("https://api.example/customquest.php?get_sets_app=" + idSets, ++number, idSets, uniWebV));
            }
            else if (number == 1)
            {
                string url2;
                SqliteManager.instance.InsertOrReplaceSets(answerRequest);
                uniWebV.SetHeaderField("mobile-agent", "forestV1");
                // The page is rebuilt from the stored ids after the insert, so the reloaded page
                // includes the set just downloaded.
                url2 = StaticMethods.CompareUrlArg(linkPage, "setup_ids", SqliteManager.instance.GetAllIdSets());

                Debug.Log("::+::" + url2);
                uniWebV.Load(url2);
				uniWebV.Show();
            }
        }
        // Disposed after both the error and the success branch, once the coroutine for this step
        // has nothing left to read.
        www.Dispose();
    }

    void OnReceivedMessage(UniWebView _webView, UniWebViewMessage message)
    {
        if (string.Equals(message.path, "getSets"))
        {
            _webView.ShowToolBar(false);
            // idSets must be present and numeric, or the lookup or int.Parse throws before any
            // download starts.
            int idSets = int.Parse(message.args["idSets"]);
            // A localised loading page fills the view while downloading; the toolbar stays hidden
            // unless a request error brings it back.
            TextAsset loadingTxt = Resources.Load<TextAsset>(Locale.LocaleFolder + "/loading");
            _webView.LoadHTMLString(loadingTxt.text, null);
            StartCoroutine(GetSets("https://api.example/customquest.php?get_question_app=" + idSets, 0, idSets, _webView));
        }
        if (string.Equals(message.path, "close"))
        {

            // Uses the ParentMenu on this same object, not the parentMenu field.
            GetComponent<ParentMenu>().ClickButton(0);
            HideUniWebView();
        }
    }
    void LoadBeginDelegate(UniWebView _webView, string loadingUrl)
    {
		// The header is set again at every load start, so each page the view opens carries it.
		Uwebview.SetHeaderField("mobile-agent", "forestV1");

        if (loadingUrl.Contains("set_hash"))
        {
            Dictionary<string, string> getJson = DecodeQueryParameters(loadingUrl);
            SqliteManager.instance.UpdateAuthHash(getJson["set_hash"]);
        }
    }
    /// <summary>
    /// Splits on '?' and '&amp;' and skips the first part, which is the address before the query.
    /// For example, "page?set_hash=ab&amp;y=1" gives set_hash=ab and y=1. Values are not
    /// URL-decoded. A part without '=' throws, and a repeated key throws from Dictionary.Add.
    /// </summary>
    Dictionary<string, string> DecodeQueryParameters(string url)
    {


        Dictionary<string, string> dict = new Dictionary<string, string>();
        var parts = url.Split(new char[] { '?', '&' });

        for (int i = 1; i < parts.Length; i++)
        {
            Debug.Log(parts[i].Split(new char[] { '=' })[0]);
            string[] p = parts[i].Split(new char[] { '=' });
            dict.Add(p[0], p[1]);
        }


        return dict;
    }
}
