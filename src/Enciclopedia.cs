/*
 * Builds a list of encyclopedia entries from a localized CSV table. The constructor prefers a
 * Base64-encoded file in the persistent data path and otherwise uses the bundled Resources text
 * asset for the current locale folder. Each read entry of the grid becomes an InfoChapter with up
 * to eight facts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Enciclopedia
{
    public class InfoChapter
    {
        public string id;
        public string name;
        public string photo;
        public string sound;

        public string age;
        public string size_metric;
        public string size_inch;
        public string weight_metric;
        public string weight_lb;
        public string habitat;

        public string food;

        public string description;

        public List<string> facts = new List<string>();
    }

    public List<InfoChapter> infoChapters = new List<InfoChapter>();

    public Enciclopedia()
    {
        infoChapters.Clear();
        string localizedPath = Locale.LocaleFolder + "/" + "Enciclopedia";

        // The bundled asset is loaded even when the persistent file exists.
        var textAsset = Resources.Load(localizedPath, typeof(TextAsset)) as TextAsset;

        string fileName = StaticMethods.LocalizedFileName("Enciclopedia", Locale.LocaleFolder.ToString());
        string localizedFile = Application.persistentDataPath + "/" + fileName + ".txt";

        // A file in persistent storage overrides the bundled table and must be Base64-encoded.
        string data = File.Exists(localizedFile)
            ? Helper.Base64Decode(File.ReadAllText(localizedFile))
            : textAsset.text;

        string[,] words = CSVReader.SplitCsvGrid(data);

        Debug.Log(words.GetUpperBound(0));

        // Index 0 is skipped, and the index equal to GetUpperBound(0) is never read: an upper
        // bound of 4 gives i = 1, 2, 3.
        for (int i = 1; i < words.GetUpperBound(0); i++)
        {
            var _infoChapter = new InfoChapter();
            _infoChapter.id = words[i, 0];
            _infoChapter.name = words[i, 1];
            _infoChapter.photo = words[i, 2];
            // The sound key reuses the id, and column 3 is not read.
            _infoChapter.sound = _infoChapter.id;

            _infoChapter.age = words[i, 4];
            _infoChapter.size_metric = words[i, 5];
            _infoChapter.size_inch = words[i, 6];
            _infoChapter.weight_metric = words[i, 7];

            _infoChapter.weight_lb = words[i, 8];
            _infoChapter.habitat = words[i, 9];

            _infoChapter.food = words[i, 10];

            _infoChapter.description = words[i, 11];

            _infoChapter.facts = new System.Collections.Generic.List<string>();
            // Columns 12 to 19 hold facts, and empty ones are dropped, so facts holds zero to
            // eight items.
            for (int j = 0; j < 8; j++)
            {
                if (!string.IsNullOrEmpty(words[i, j + 12]))
                    _infoChapter.facts.Add(words[i, j + 12]);
            }

            infoChapters.Add(_infoChapter);
        }
    }
}
