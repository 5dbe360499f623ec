/*
 * Checks internet access in a coroutine by downloading a test file. It writes online or offline
 * into the shared StateManager flag, which reads none while the check runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckConnection : MonoBehaviour  {

    public Enums.IsRequest statusRequest;
    string urlCheckInternet = "https://webmarketing.boardquiz.example/checkconnect.txt";

    public IEnumerator CheckConnectInternet(float limit = 1f, int sizeTest = 4000)
    {
        StateManager.instance.isInternet = Enums.IsInternet.none;
        WWW www = new WWW(urlCheckInternet);
        float _t = 0f;
        while (!www.isDone)
        {
            _t += Time.deltaTime;
            // The limit is summed from frame deltaTime, so with the default of 1 the request gets
            // about one second before it counts as offline.
            if (_t >= limit)
            {
                StateManager.instance.isInternet = Enums.IsInternet.offline;
                www.Dispose();
                yield break;
            }
            yield return null;
        }
        Debug.Log("bytes downloaded:" + www.bytesDownloaded);
        // A finished reply smaller than sizeTest bytes (4000 by default) still counts as offline.
        if (www.bytesDownloaded >= sizeTest)
        {
            StateManager.instance.isInternet = Enums.IsInternet.online;
        }
        else
        {
            StateManager.instance.isInternet = Enums.IsInternet.offline;
        }
        yield return null;
        www.Dispose();
    }

}
