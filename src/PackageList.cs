/*
 * Catalogue of package groups and packages, loaded through LitJson from the pack_info Resources
 * text asset, with helpers to save to and load from a file path. PackageInfo records a package's
 * name, description and level count. PackageGroup records a group name and its package count.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using LitJson;
using System.IO;

[XmlRoot("PackageList")]
public class PackageList
{
    /// <summary>
    /// The two lists are separate, and no field here ties a package to a group.
    /// </summary>
    public List<PackageGroup> m_Groups = new List<PackageGroup>();
    public List<PackageInfo> m_Packages = new List<PackageInfo>();

    public PackageList()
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

    public static PackageList LoadFromJson(string text)
    {
        return JsonMapper.ToObject<PackageList>(text);
    }

    public static PackageList Load(string path)
    {
        string text = File.ReadAllText(path);
        return LoadFromJson(text);
    }

    static public PackageList GetPackageList()
    {
        // Returns null when there is no pack_info asset, so callers must check the result before
        // using it.
        var textFile = (TextAsset)Resources.Load("pack_info", typeof(TextAsset));
        if (textFile != null)
        {
            return PackageList.LoadFromJson(textFile.text);
        }
        return null;
    }
}

[XmlRoot("PackageInfo")]
public struct PackageInfo
{
    public string name;
    public string description;
    public int totalLevels;

    public PackageInfo(string _name, string _description, int _levels)
    {
        name = _name;
        description = _description;
        totalLevels = _levels;
    }
}

[XmlRoot("PackageGroup")]
public struct PackageGroup
{
    public string name;
    public int totalPackage;
    public PackageGroup(string _name, int _packages)
    {
        name = _name;
        totalPackage = _packages;
    }
}
