// Stands in for UniWebViewMessage of the UniWebView plug-in: a uniwebview://path?key=value&… call
// from a page, split into its path and its (unescaped) arguments.
using System;
using System.Collections.Generic;

public struct UniWebViewMessage
{
    public string rawMessage;
    public string path;
    public Dictionary<string, string> args;

    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();
        string rest = rawMessage.Substring(rawMessage.IndexOf("://", StringComparison.Ordinal) + 3);
        int query = rest.IndexOf('?');
        path = (query < 0 ? rest : rest.Substring(0, query)).TrimEnd('/');
        if (query < 0)
        {
            return;
        }
        foreach (string pair in rest.Substring(query + 1).Split('&'))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            args[Uri.UnescapeDataString(key)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
        }
    }
}
