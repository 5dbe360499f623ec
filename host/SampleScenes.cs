using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Builds the sample and diagnostic scenes outside the game's flow: LocalHTML, TopScene, DebugTTS, TestWebRequest.
public static class SampleScenes
{
    // LocalHTMLSceneManager's two buttons; its web views go on the object named WebView.
    public static void BuildLocalHTML()
    {
        Obj("WebView");
        GameObject manager = Obj("LocalHTMLSceneManager");
        LocalHTMLSceneManager local = Add<LocalHTMLSceneManager>(manager);
        local.fileName = "sample.html";
        local.htmlText = "<html><body><h1>Hello from LoadFromText</h1></body></html>";
        Btn("LoadFromFile", manager, local.LoadFromFile);
        Btn("LoadFromText", manager, local.LoadFromText);
        Add<UnityEngine.EventSystems.EventSystem>(Obj("EventSystem"));
    }

    // The countdown text, and the web view object that TopSceneManager switches on at 0.
    public static void BuildTopScene()
    {
        GameObject webview = Obj("WebView");
        Add<UniWebView>(webview).url = UniWebViewHelper.streamingAssetURLForPath("sample.html");
        webview.SetActive(false);
        TopSceneManager top = Add<TopSceneManager>(Obj("TopSceneManager"));
        top.webview = webview;
        top.countDownText = Label("CountDown", top.gameObject);
    }

    // DebugScript writes the voices into the Text on its own object.
    public static void BuildDebugTTS()
    {
        GameObject voices = Obj("Voices");
        Add<Text>(voices);
        Add<DebugScript>(voices);
    }

    public static void BuildTestWebRequest()
    {
        GameObject test = Obj("TestWebRequest");
        Add<RealTimeFrames>(test);
        Add<TestWebRequestAndTheard>(test).debugText = Label("DebugText", test);
    }

    // Unity's frames take real time, the stand-in's none: TestWebRequestAndTheard measures a real
    // download thread against Time.deltaTime, so in its scene each frame lasts its step of real time.
    class RealTimeFrames : MonoBehaviour
    {
        void Update()
        {
            Thread.Sleep((int)(Time.deltaTime * 1000));
        }
    }
}
