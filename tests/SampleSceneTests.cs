/*
 * Opens the player's sample scenes through a CommandRunner and checks what each one shows: the
 * scene command refusing a non-sample scene, a local page and then inline HTML loaded into the web
 * view, a countdown before the web view appears, the listed TTS voices, and the web request test
 * against a local content server and a listener that never answers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Play;

public class SampleSceneTests
{
    // The launch has reached the menu; then the scene is opened as the editor opens one.
    static CommandRunner Open(string scene, string wait)
    {
        CommandRunner run = AtMenu();
        Run(run, "scene " + scene, "wait " + wait);
        return run;
    }

    [Fact]
    public void TheSceneCommandOpensOnlyTheSampleScenes()
    {
        StringWriter output = new StringWriter();
        CommandRunner run = AtMenu();
        // A second runner writes into its own output so the error text can be read, while the
        // first runner still showing MainMenu proves the refused command changed no scene.
        new CommandRunner(output).Execute("scene ParentUserCustom");
        Assert.Contains("error: not a sample scene ParentUserCustom", output.ToString());
        Assert.Contains("scenes: MainMenu", run.Show());
    }

    [Fact]
    public void LocalHtmlOpensTheSamplePageThenTheTextOnTheWebViewObject()
    {
        CommandRunner run = Open("LocalHTML", "0.1");
        run.Execute("click LoadFromFile");
        Assert.Contains("WebView [web]: file://", run.Show());
        Assert.EndsWith("/StreamingAssets/sample.html", GameObject.Find("WebView").GetComponent<UniWebView>().url);
        run.Execute("click LoadFromText");
        UniWebView view = Assert.Single(GameObject.Find("WebView").GetComponents<UniWebView>());
        Assert.Equal(UnityEngine.Object.FindObjectOfType<LocalHTMLSceneManager>().htmlText, view.html);
        Assert.True(view.visible && view.toolBarShow);
    }

    [Fact]
    public void TopSceneCountsDownThenShowsTheWebView()
    {
        CommandRunner run = Open("TopScene", "1.1");
        // After 1.1 seconds the countdown reads 9s and no web view exists yet; nine more seconds
        // bring it to 0s with the web view shown.
        Assert.Contains("TopSceneManager/CountDown: Show web view in 9s", run.Show());
        Assert.DoesNotContain("[web]", run.Show());
        run.Execute("wait 9");
        Assert.Contains("TopSceneManager/CountDown: Show web view in 0s", run.Show());
        Assert.Contains("WebView [web]: file://", run.Show());
    }

    [Fact]
    public void DebugTtsListsTheVoicesByName()
    {
        Assert.Contains("Voices: en-US, en-GB", Open("DebugTTS", "0.1").Show());
    }

    // TestWebRequestAndTheard reaches the server through http_proxy, which the player reads when it
    // starts; this process started before the setting.
    static string ShowTestWebRequest(int proxyPort)
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + proxyPort);
        // Reloads the default proxy from the system settings now that the variable is set.
        WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
        return Open("TestWebRequest", "2").Show();
    }

    [Fact]
    public void TestWebRequestShowsTheAnswerOrAbortsAThreadStillWaitingAfterASecond()
    {
        string data = NewDir();
        Directory.CreateDirectory(Path.Combine(data, "files", "en"));
        File.WriteAllText(Path.Combine(data, "files", "en", "Total.3.txt"), "total");
        // Port 0 lets the server take a free port, read back through server.Port.
        ContentServer server = ContentServer.Start(0, data);
        // A stopped (suspended) server: its port still takes the connection, nothing answers.
        TcpListener stopped = new TcpListener(IPAddress.Loopback, 0);
        stopped.Start();
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        try
        {
            Assert.Matches("TestWebRequest/DebugText: {\"file_hash\":\"\\w+\",\"version\":\"3\"} :  test Complete", ShowTestWebRequest(server.Port));
            // Here the request never gets an answer, so the page reports a slow connection instead
            // of data.
            Assert.Contains("TestWebRequest/DebugText: Slow Internet test Complete", ShowTestWebRequest(((IPEndPoint)stopped.LocalEndpoint).Port));
        }
        finally
        {
            server.Stop();
            stopped.Stop();
            // Clearing the variable and restoring the saved proxy keeps later tests off these
            // stopped ports.
            Environment.SetEnvironmentVariable("http_proxy", null);
            WebRequest.DefaultWebProxy = proxy;
        }
    }
}
