/*
 * Fetches text from a server API and leaves the answer in public fields for a caller that polls. A
 * public request method records the request type and starts ApiRequestServer. That coroutine
 * starts the download and, after the frame ends, a watcher that waits for it. The download and the
 * watcher share tempResult and statusRequest, which goes from progress to finish on success and
 * back to none once the answer is stored. Callers wait for none, read the field that matches the
 * type, then call ClearAnswers. All requests share these fields, so a new request must not start
 * before the previous one returns to none.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;

/* Этот класс используется для запросов к серваку и получения всех ответов */
public class ServerApi : TTMonoBehaviour
{
    public string tempResult;
    public Enums.IsRequest statusRequest;
    public Enums.IsTypeRequest statusTypeRequst;
    public string finalResult;
    public CheckFileVersionAnswer finalCheckFileVersionAnswer;
    public CheckQuestionVersion finalCheckQuestionVersion;
    private string urlCheckInternet = "https://api.example/checkconnect.txt";
    private string urlAPI = "https://api.example/api.php";
    private string urlCustom = "https://api.example/customquest.php";

    /// <summary>
    /// Resets the answer fields but not statusRequest. Callers run it after copying an answer, so
    /// the next request's wait can't read a stale result.
    /// </summary>
    public void ClearAnswers() { // Чистит все ответы с сервера

        tempResult = null;
        finalResult = null;
        finalCheckFileVersionAnswer = null;
        finalCheckQuestionVersion = null;
    }

    IEnumerator ApiRequestServer(string url)
    {
        tempResult = null;
        // GetTextURL runs up to its first yield immediately, so statusRequest is already progress
        // when the watcher starts at the end of the frame.
        StartCoroutine(GetTextURL(url));
        yield return new WaitForEndOfFrame();
        StartCoroutine(RequestAnswer(url));
    }
    /// <summary>
    /// The limit counts frame time in seconds. On timeout the internet state becomes offline, no
    /// answer is parsed, and statusRequest returns to none with the answer fields empty.
    /// </summary>
    private IEnumerator RequestAnswer(string url, float limit = 10f)
    {
        float _t=0;

        // When the download fails, GetTextURL never sets finish, so this loop runs until the
        // limit. Example: at 60 fps each step adds about 0.0167 s, so the default 10 s limit is
        // reached after roughly 600 frames.
        while (statusRequest != Enums.IsRequest.finish)
        {
            _t+=Time.deltaTime;
            if (_t >= limit)
            {
                StateManager.instance.isInternet = Enums.IsInternet.offline;
                statusRequest = Enums.IsRequest.none;
                yield break;
            }
            yield return null;
        }
        
        Debug.Log(url + ":TempResult:" + statusTypeRequst);
        // Both version checks are parsed with JsonUtility into their own fields. questionFile and
        // every other type keep the raw text in finalResult.
        switch (statusTypeRequst) {
            case Enums.IsTypeRequest.checkFileVersion:
                finalCheckFileVersionAnswer = JsonUtility.FromJson<CheckFileVersionAnswer>(tempResult);
                break;
            case Enums.IsTypeRequest.checkQuestionVersion:
                finalCheckQuestionVersion = JsonUtility.FromJson<CheckQuestionVersion>(tempResult);
                break;
            case Enums.IsTypeRequest.questionFile:
                finalResult = tempResult;
                break;
            default:
                finalResult = tempResult;
                break;
        }

        // Setting none comes last; it tells polling callers that the answer fields are ready to
        // read.
        statusRequest = Enums.IsRequest.none;
    }

    private IEnumerator GetTextURL(string url)
    {
        tempResult = null;
        statusRequest = Enums.IsRequest.progress;

        UnityWebRequest www = UnityWebRequest.Get(url);
            
        yield return www.Send();

        // On error, tempResult stays null and statusRequest stays progress, so RequestAnswer ends
        // the request through its timeout.
        if(www.isError) {
            Debug.Log(www.error);
            tempResult = null;
        } else {
            tempResult = www.downloadHandler.text;
            statusRequest = Enums.IsRequest.finish;
        }
        www.Dispose();
    }
    private IEnumerator GetWWW(string url)
    {
        yield return new WWW(url);
    }
    public void CheckDefaultFile(string appname, string typefile, string language = "en") {

        statusTypeRequst = Enums.IsTypeRequest.checkFileVersion;
        // Example: appname g, typefile sets and language en give the query
        // checkfile&code_type=sets&lang=en&app_name=g.
        string url = urlAPI + "?checkfile&code_type=" + typefile + "&lang=" + language + "&app_name=" + appname;
        StartCoroutine(ApiRequestServer(url));
    }
    public void DownloadDefaultFile(string fileHash) {

        statusTypeRequst = Enums.IsTypeRequest.normalString;
        string url = urlAPI + "?getfile&hash_file=" + fileHash;
        StartCoroutine(ApiRequestServer(url));
    }
    public void CheckQuestion(string hash, string idgame) {

        // The answer is parsed into finalCheckQuestionVersion, whereas FileQuestion below returns
        // the raw text in finalResult.
        statusTypeRequst = Enums.IsTypeRequest.checkQuestionVersion;
        string url = urlCustom + "?get_sets_version_2=" + hash + "&id_game=" + idgame;
        StartCoroutine(ApiRequestServer(url));
    }
    public void FileQuestion(string hash, string idgame) {

        statusTypeRequst = Enums.IsTypeRequest.questionFile;
        string url = urlCustom + "?get_sets_2=" + hash + "&id_game=" + idgame;
        StartCoroutine(ApiRequestServer(url));
    }

    string EmptyIsNull(string str) {

        str = str.Trim();
        if (str.Length > 0)
        {
            return str;
        } else {
            return String.Empty;
        }
    }
}
