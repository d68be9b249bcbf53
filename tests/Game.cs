using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays through the example host's scene and commands, as a player would.
/// </summary>
public static class Game
{
	/// <summary>
	/// A fresh scene on empty PlayerPrefs, or on what saved sets first.
	/// </summary>
	public static void Start(Action saved = null)
	{
		PlayerPrefs.UseFile(null);
		if (saved != null)
		{
			saved();
		}
		Host.Start();
	}

	public static string Do(params string[] commands)
	{
		return string.Concat(commands.Select(Host.Execute));
	}

	public static string Screen()
	{
		return Host.Execute("screen");
	}

	public static PlayerProfile Profile { get { return Singleton<PlayerProfile>.Instance; } }

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// Saves the level the player is on, with the words already found there.
	/// </summary>
	public static void AtLevel(int pack, int level, params string[] opened)
	{
		var info = new CurrentLevelInfo { package = pack, level = level };
		info.openedWord.AddRange(opened);
		PlayerPrefs.SetString("CurrentLevel", JsonMapper.ToJson(info));
		PlayerPrefs.SetInt("TutorialStep1", 1);
		PlayerPrefs.SetInt("Pack-" + pack, level);
	}

	public static CurrentLevelInfo Saved
	{
		get { return JsonMapper.ToObject<CurrentLevelInfo>(PlayerPrefs.GetString("CurrentLevel")); }
	}

	/// <summary>
	/// The shown tiles of the bowl.
	/// </summary>
	public static List<Letter> Tiles()
	{
		return Engine.Objects.Where(go => go.activeInHierarchy && go.GetComponent<Letter>() != null).Select(go => go.GetComponent<Letter>()).ToList();
	}

	public static int Count(string screen, string line)
	{
		return screen.Split('\n').Count(l => l.TrimEnd() == line);
	}
}
