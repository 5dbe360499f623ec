// Stands in for UniWebViewHelper of the UniWebView plug-in: the file:// URL of a file in the
// StreamingAssets folder, which the build copies beside the assemblies.
using System;
using System.IO;

public static class UniWebViewHelper
{
    public static string streamingAssetURLForPath(string path)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        return new Uri(Path.Combine(folder, "StreamingAssets", path)).AbsoluteUri;
    }
}
