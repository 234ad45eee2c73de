using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Key/value store for the saves, like PlayerPrefs: values stay in memory until Save writes them all
/// to one text file under Application.persistentDataPath, which is read back on first use.
/// </summary>
public static class SaveData
{
  static Dictionary<string, string> data;
  static string loadedPath;

  static string FilePath
  {
    get { return Path.Combine(Application.persistentDataPath, "SaveData.txt"); }
  }

  // Each line of the file is a key, a tab and the escaped value. The file is read again when the
  // data path has changed.
  static Dictionary<string, string> Data
  {
    get
    {
      if (data == null || loadedPath != FilePath)
      {
        loadedPath = FilePath;
        data = new Dictionary<string, string>();
        if (File.Exists(loadedPath))
        {
          foreach (string line in File.ReadAllLines(loadedPath))
          {
            int tab = line.IndexOf('\t');
            data[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
          }
        }
      }
      return data;
    }
  }

  public static void SetInt(string key, int value)
  {
    Data[key] = value.ToString(CultureInfo.InvariantCulture);
  }

  public static void SetFloat(string key, float value)
  {
    Data[key] = value.ToString(CultureInfo.InvariantCulture);
  }

  public static void SetString(string key, string value)
  {
    Data[key] = value;
  }

  public static int GetInt(string key, int defaultValue)
  {
    string value;
    return Data.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
  }

  public static float GetFloat(string key, float defaultValue)
  {
    string value;
    return Data.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
  }

  public static string GetString(string key, string defaultValue)
  {
    string value;
    return Data.TryGetValue(key, out value) ? value : defaultValue;
  }

  /// <summary>
  /// Commits every value set so far to the file.
  /// </summary>
  public static void Save()
  {
    List<string> lines = new List<string>();
    foreach (KeyValuePair<string, string> pair in Data)
    {
      lines.Add(pair.Key + "\t" + Uri.EscapeDataString(pair.Value));
    }
    Directory.CreateDirectory(Application.persistentDataPath);
    File.WriteAllLines(FilePath, lines);
  }
}
