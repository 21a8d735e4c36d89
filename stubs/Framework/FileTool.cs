// Replacement for the UI/app framework's FileTool (stand-in): file helpers.
using System.IO;

public static class FileTool
{
    /// <summary>Deletes the directory and everything in it, if it exists.</summary>
    public static void DeleteDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
