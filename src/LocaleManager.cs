using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the interface texts, the dialog texts and the encyclopedia for Locale.LocaleFolder. They
/// are read once, when the component first wakes, so it should be first used after the launch
/// screen has stored any downloaded copies.
/// </summary>
public class LocaleManager : MonoBehaviour
{
    private static LocaleManager _instance;

    public Dictionary<string, string> mainTexts = new Dictionary<string, string>();

    public Dictionary<string, string> dialogsTexts = new Dictionary<string, string>();

    public Enciclopedia enciclopedia;

    /// <summary>
    /// Set by the launch screen once the content updates are done.
    /// </summary>
    public bool isInit;

    /// <summary>
    /// Needs an object tagged "MainManager" in the scene. The LocaleManager component is added to
    /// that object if it is missing.
    /// </summary>
    public static LocaleManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject mainManager = GameObject.FindGameObjectWithTag("MainManager");
                _instance = mainManager.GetComponent<LocaleManager>();
                if (!_instance)
                {
                    _instance = mainManager.AddComponent<LocaleManager>();
                }
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        mainTexts = LoadTable("Texts");
        dialogsTexts = LoadTable("Dialogs");
        enciclopedia = new Enciclopedia();
    }

    /// <summary>
    /// Reads a key table. A downloaded copy in persistentDataPath, stored Base64-encoded, wins over
    /// the bundled one in Resources. Row 0 is the header "key,lang,…"; the values come from the
    /// column headed by the current language folder, e.g. "en". Rows without a key are skipped.
    /// </summary>
    private Dictionary<string, string> LoadTable(string fileName)
    {
        Dictionary<string, string> table = new Dictionary<string, string>();
        string localizedFile = Application.persistentDataPath + "/" + StaticMethods.LocalizedFileName(fileName, Locale.LocaleFolder.ToString()) + ".txt";

        string data;
        if (File.Exists(localizedFile))
        {
            data = Helper.Base64Decode(File.ReadAllText(localizedFile));
        }
        else
        {
            data = (Resources.Load(fileName, typeof(TextAsset)) as TextAsset).text;
        }

        string[,] grid = CSVReader.SplitCsvGrid(data);
        int column = -1;
        for (int x = 1; x < grid.GetUpperBound(0); x++)
        {
            if (grid[x, 0] == Locale.LocaleFolder.ToString())
            {
                column = x;
            }
        }
        if (column < 0)
        {
            Debug.LogError("No " + Locale.LocaleFolder + " column in " + fileName);
            return table;
        }

        for (int y = 1; y < grid.GetUpperBound(1); y++)
        {
            if (string.IsNullOrEmpty(grid[0, y]))
            {
                continue;
            }
            // A later row with the same key replaces the earlier one.
            table[grid[0, y]] = grid[column, y] ?? string.Empty;
        }
        return table;
    }
}
