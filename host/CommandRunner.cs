using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the typed commands of the host: each command, then one frame.
public class CommandRunner
{
    readonly TextWriter output;
    static readonly string[] SampleSceneNames = { "LocalHTML", "TopScene", "DebugTTS", "TestWebRequest" };

    public bool Done { get; private set; }

    public CommandRunner(TextWriter output)
    {
        this.output = output;
    }

    // Starts the player: a clean engine, every scene registered, build index 0 loaded.
    public static void Boot()
    {
        EngineHost.Reset();
        Scenes.RegisterAll();
        SceneManager.LoadScene(0);
        EngineHost.Frame();
    }

    public void Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return;
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        // As Unity's event system does, an exception from a handler is logged and the player goes on.
        try
        {
            switch (parts[0])
            {
                case "click": Click(rest); break;
                case "type": Type(rest); break;
                case "choose": Choose(rest); break;
                case "key": Key(rest); break;
                case "message": Message(rest); break;
                case "wait": EngineHost.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": output.Write(Show()); break;
                case "scene":
                    // Only the sample and diagnostic scenes that no menu route reaches.
                    if (Array.IndexOf(SampleSceneNames, rest) < 0) { output.WriteLine("error: not a sample scene " + rest); return; }
                    SceneManager.LoadScene(rest);
                    break;
                case "quit": Application.Quit(); Done = true; return;
                default: output.WriteLine("error: unknown command " + parts[0]); return;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        EngineHost.Frame();
    }

    void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
            return;
        go = Topmost(go);
        // Press: for one frame the pointer is down on the object (a ray hit on its Collider), which
        // becomes the selected one.
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(go);
        EngineHost.PressPointer(go);
        EngineHost.Frame();
        // Release: the click reaches the UI only while an event system is on. A Button's handler
        // invokes onClick only while it is enabled and interactable, as in Unity.
        if (EventSystem.current == null)
            return;
        foreach (MonoBehaviour handler in go.GetComponents<MonoBehaviour>())
            if (handler is IPointerClickHandler && handler.enabled)
                ((IPointerClickHandler)handler).OnPointerClick(new PointerEventData(EventSystem.current));
    }

    // A tap lands on what is drawn on top at that place: an active sibling drawn after the object (or
    // after one of its parents) that fills its parent and takes taps (an enabled Graphic).
    static GameObject Topmost(GameObject go)
    {
        GameObject top = go;
        for (Transform t = go.transform; t.parent != null; t = t.parent)
            foreach (Transform sibling in t.parent.Cast<Transform>().SkipWhile(s => s != t).Skip(1))
            {
                RectTransform rect = sibling as RectTransform;
                Graphic graphic = sibling.GetComponent<Graphic>();
                if (sibling.gameObject.activeSelf && rect != null && rect.anchorMin.Equals(new Vector2(0, 0))
                    && rect.anchorMax.Equals(new Vector2(1, 1)) && graphic != null && graphic.enabled)
                    top = sibling.gameObject;
            }
        return top;
    }

    void Key(string name)
    {
        KeyCode key;
        if (Enum.TryParse(name, true, out key))
            EngineHost.PressKey(key);
        else
            output.WriteLine("error: no key " + name);
    }

    void Type(string args)
    {
        string[] parts = args.Split(new[] { ' ' }, 2);
        GameObject go = Find(parts[0]);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        if (go != null && field == null)
            output.WriteLine("error: " + parts[0] + " has no InputField");
        if (field == null)
            return;
        // Typing goes into the selected field, as a tap on it selects it in Unity.
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(go);
        field.text = parts.Length > 1 ? parts[1] : "";
        field.onEndEdit.Invoke(field.text);
    }

    void Choose(string args)
    {
        string[] parts = args.Split(' ');
        GameObject go = Find(parts[0]);
        Dropdown dropdown = go == null ? null : go.GetComponent<Dropdown>();
        if (go != null && dropdown == null)
            output.WriteLine("error: " + parts[0] + " has no Dropdown");
        if (dropdown != null)
            dropdown.value = int.Parse(parts[parts.Length - 1]);
    }

    void Message(string args)
    {
        string[] parts = args.Split(new[] { ' ' }, 2);
        GameObject go = Find(parts[0]);
        UniWebView view = go == null ? null : go.GetComponent<UniWebView>();
        if (go != null && view == null)
            output.WriteLine("error: " + parts[0] + " has no UniWebView");
        string url = parts.Length > 1 ? parts[1] : "";
        // A uniwebview:// call goes to the app; any other URL is a link the page follows.
        if (view != null && url.StartsWith("uniwebview://"))
            view.ReceiveMessage(url);
        else if (view != null)
            view.Load(url);
    }

    // The first active object whose name is NAME, or whose path ends with the path a/b/c;
    // NAME#N takes the Nth such object (from 1), for rows that share one name.
    GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#'), nth = 1;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
            name = name.Substring(0, hash);
        else
            nth = 1;
        string suffix = "/" + name.TrimStart('/');
        GameObject found = EngineHost.AllLiveObjects().Where(go => go.activeInHierarchy
            && (go.name == name || ("/" + PathOf(go)).EndsWith(suffix, StringComparison.Ordinal))).Skip(nth - 1).FirstOrDefault();
        if (found == null)
            output.WriteLine("error: no active object " + name);
        return found;
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            path = t.gameObject.name + "/" + path;
        return path;
    }

    // The loaded scenes, then every active Text, InputField, Dropdown and web view by object path.
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        List<string> scenes = new List<string>();
        for (int i = 0; i < SceneManager.sceneCount; i++)
            scenes.Add(SceneManager.GetSceneAt(i).name);
        sb.AppendLine("scenes: " + string.Join(", ", scenes.ToArray()));
        foreach (GameObject go in EngineHost.AllLiveObjects().Where(g => g.activeInHierarchy).ToList())
        {
            string path = PathOf(go);
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled)
                sb.AppendLine(path + ": " + text.text);
            InputField field = go.GetComponent<InputField>();
            if (field != null && field.enabled)
                sb.AppendLine(path + " [input]: " + field.text);
            Dropdown dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.enabled)
                sb.AppendLine(path + " [dropdown]: " + (dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : ""));
            // A page loaded from text has no address of its own: its text shows instead.
            foreach (UniWebView view in go.GetComponents<UniWebView>())
                sb.AppendLine(path + " [web]: " + (view.url == "about:blank" ? view.html : view.url));
        }
        return sb.ToString();
    }
}
