/*
 * Level data for two puzzle kinds, serialised with LitJson. Each class loads its JSON from a
 * Resources text asset whose name comes from the pack and level numbers, and returns null when
 * there is no such asset. Each can also read from or write to a file path, with Save and Load
 * passing straight to the JSON methods. LevelInfoCross holds width, height, words, letters and one
 * answers string. LevelInfo holds four keyword strings plus lists of letters and answers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using LitJson;
using System.IO;

[XmlRoot("LevelInfoCross")]
public class LevelInfoCross
{
    /// <summary>
    /// Field names are the JSON keys that LitJson maps, so renaming a field stops existing level
    /// files from filling it.
    /// </summary>
    public int width;
    public int height;

    public List<string> words = new List<string> { };
    public List<string> letters = new List<string> { };
    public string answers;

    public LevelInfoCross()
    {
    }

    public void Save(string path)
    {
        SaveToJson(path);
    }

    public void SaveToJson(string path)
    {
        File.WriteAllText(path, JsonMapper.ToJson(this));
    }

    public static LevelInfoCross LoadFromJson(string text)
    {
        return JsonMapper.ToObject<LevelInfoCross>(text);
    }

    public static LevelInfoCross Load(string path)
    {
        // File.ReadAllText throws for a missing path, whereas GetLevelInfo returns null when its
        // asset is missing.
        string text = File.ReadAllText(path);
        return LoadFromJson(text);
    }

    static public LevelInfoCross GetLevelInfo(int pack, int level)
    {
        // For pack 2 and level 5 this loads the asset level/cross/2-5 from a Resources folder.
        var textFile = (TextAsset)Resources.Load("level/cross/" + pack + "-" + level, typeof(TextAsset));
        if (textFile != null)
        {
            return LevelInfoCross.LoadFromJson(textFile.text);
        }
        return null;
    }
}

[XmlRoot("LevelInfo")]
public class LevelInfo
{
    public string keyword;
    public string specialKeyword;
    public string complimentKeyword;
    public string specialLevel;

    public List<string> letters = new List<string> { };
    public List<string> answers = new List<string> { };

    public LevelInfo()
    {
    }

    public void Save(string path)
    {
        SaveToJson(path);
    }

    public void SaveToJson(string path)
    {
        File.WriteAllText(path, JsonMapper.ToJson(this));
    }

    public static LevelInfo LoadFromJson(string text)
    {
        return JsonMapper.ToObject<LevelInfo>(text);
    }

    public static LevelInfo Load(string path)
    {
        string text = File.ReadAllText(path);
        return LoadFromJson(text);
    }


    static public LevelInfo GetLevelInfo(int pack, int level)
    {
        // Same naming without the cross folder: pack 2 and level 5 loads level/2-5.
        var textFile = (TextAsset)Resources.Load("level/" + pack + "-" + level, typeof(TextAsset));
        if (textFile != null)
        {
            return LevelInfo.LoadFromJson(textFile.text);
        }
        return null;
    }
}
