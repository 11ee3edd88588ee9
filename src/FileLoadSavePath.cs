using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Save files: one UTF-8 text file per name in Application.persistentDataPath, read and written
/// at once (the callback runs before LoadDataWithFile returns).
/// </summary>
public class FileLoadSavePath : BSingleton<FileLoadSavePath>
{
    /// <summary>
    /// Calls back with the file's text, or with null when the file does not exist.
    /// </summary>
    public void LoadDataWithFile(string fileName, Action<string> callBack)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        string text = null;
        if (File.Exists(path))
            text = File.ReadAllText(path, Encoding.UTF8);
        if (callBack != null)
            callBack(text);
    }

    /// <summary>
    /// Replaces the file with content, creating the folder when needed.
    /// </summary>
    public void WriteDataWithFile(string fileName, string content)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        File.WriteAllText(path, content ?? string.Empty, new UTF8Encoding(false));
    }
}
