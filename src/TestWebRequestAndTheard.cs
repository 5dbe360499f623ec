/*
 * Downloads a response from a fixed URL on a background thread while the main thread shows
 * progress. Update copies myHash into debugText each frame. After a second of accumulated frame
 * time it aborts a thread that is still running and shows a timeout message instead. myHash is the
 * only value both threads write.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public class TestWebRequestAndTheard : MonoBehaviour
{

    public Text debugText;
    private Thread myThread;
    private float t = 0.0f;
    string myHash = "TEST";

    void OnEnable()
    {
        myThread = new Thread(myDownload);
        myThread.IsBackground = true;
        myThread.Start();
    }


    void Update()
    {

        // t is never reset, including on re-enable, so once a second has passed the check stays
        // true. Any thread still alive at a later Update is aborted at once.
        t += Time.deltaTime;
        if (t > 1.0f)
        {
            if (myThread.IsAlive)
            {
                myThread.Abort();
                myHash = "Slow Internet test Complete";
                Debug.Log("Delete theard");
            }
        }
        debugText.text = myHash;
    }
    void myDownload()
    {
        string URL = "http://api.example/api.php?checkfile&code_type=Total&lang=en&app_name=wediscoverwildlifeforestquest";
        // GetResponse blocks until the server answers, which is why the download runs on its own
        // thread rather than in Update.
        WebRequest request = WebRequest.Create(URL);
        // If required by the server, set the credentials.
        request.Credentials = CredentialCache.DefaultCredentials;
        // Get the response.
        WebResponse response = request.GetResponse();
        // Get the stream containing content returned by the server.
        Stream dataStream = response.GetResponseStream();
          StreamReader reader = new StreamReader(dataStream);
        // Read the content.
        string responseFromServer = reader.ReadToEnd();
        Debug.Log(responseFromServer);
        // Clean up the streams.
        reader.Close();
        response.Close();


        // Replaces the placeholder with the server text, which the next Update shows.
        myHash = responseFromServer + " :  test Complete";
        Debug.Log("AutoDelete");
        Thread.CurrentThread.Abort();

    }
}
