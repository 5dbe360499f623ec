using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into a grid indexed [column, row]. The grid has one spare column and one spare
/// row past the data, which is why readers stop before the upper bound. Cells past the end of a
/// short line, and every cell of an empty line, stay null.
/// </summary>
public static class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> line = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        // A line with nothing on it gives no fields at all, so its cells stay null.
        bool lineHasField = false;

        for (int i = 0; i < csvText.Length; i++)
        {
            char c = csvText[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    // A doubled quote inside quotes is one literal quote.
                    if (i + 1 < csvText.Length && csvText[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
                lineHasField = true;
            }
            else if (c == ',')
            {
                line.Add(field.ToString());
                field.Length = 0;
                lineHasField = true;
            }
            else if (c == '\n' || c == '\r')
            {
                // \r\n counts as one line break.
                if (c == '\r' && i + 1 < csvText.Length && csvText[i + 1] == '\n')
                {
                    i++;
                }
                if (lineHasField || field.Length > 0)
                {
                    line.Add(field.ToString());
                }
                lines.Add(line);
                line = new List<string>();
                field.Length = 0;
                lineHasField = false;
            }
            else
            {
                field.Append(c);
                lineHasField = true;
            }
        }

        // Text that does not end with a line break still has its last line.
        if (lineHasField || field.Length > 0)
        {
            line.Add(field.ToString());
            lines.Add(line);
        }

        int width = 0;
        foreach (List<string> l in lines)
        {
            if (l.Count > width)
            {
                width = l.Count;
            }
        }

        string[,] grid = new string[width + 1, lines.Count + 1];
        for (int y = 0; y < lines.Count; y++)
        {
            for (int x = 0; x < lines[y].Count; x++)
            {
                grid[x, y] = lines[y][x];
            }
        }

        return grid;
    }
}
