// The example host: does Unity's part for the game. It builds the scene, keeps PlayerPrefs in
// playerprefs.json in the current folder, then reads the player's commands from standard input, a
// line each, and runs 2 seconds of frames after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json"));
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Execute(line));
		}
	}

	/// <summary>
	/// Loads the scene and lets its first frames run.
	/// </summary>
	public static void Start()
	{
		Scene.Build();
		Engine.Load();
		Engine.Run(2f);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs one command and the 2 seconds of frames after it; gives back what it printed.
	/// </summary>
	public static string Execute(string line)
	{
		var output = new StringWriter();
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}
		try
		{
			switch (words[0])
			{
				case "call": Call(words[1], output); break;
				case "tap": TapButton(words[1], words.Length > 2 ? int.Parse(words[2]) : 0, b => b.name == words[1] || b.name == words[1] + "(Clone)", output); break;
				case "swipe": Swipe(words[1], output); break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Engine.RunFrame();
					break;
				case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "screen": PrintScreen(output); break;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (TargetInvocationException e)
		{
			// As in Unity, what a tapped button throws is logged and the game goes on.
			Debug.LogException(e.InnerException);
		}
		catch (Exception)
		{
			output.WriteLine("can't do that: " + line);
		}
		Engine.Run(2f);
		PlayerPrefs.Save();
		return output.ToString();
	}

	/// <summary>
	/// Every object in the scene, depth first, active ones only unless asked.
	/// </summary>
	static IEnumerable<GameObject> Walk(bool activeOnly)
	{
		var stack = new Stack<Transform>();
		var roots = new List<GameObject>(Engine.Objects).FindAll(go => go.transform.parent == null);
		for (int i = roots.Count - 1; i >= 0; i--)
		{
			stack.Push(roots[i].transform);
		}
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			if (activeOnly && (!t.gameObject.activeInHierarchy || t.lossyScale.x == 0))
			{
				continue;
			}
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				stack.Push(t.GetChild(i));
			}
		}
	}

	/// <summary>
	/// call Type.Method: taps the shown button that the scene wired to that method of a component of
	/// that type.
	/// </summary>
	static void Call(string method, TextWriter output)
	{
		TapButton(method, 0, button =>
		{
			for (int i = 0; i < button.onClick.GetPersistentEventCount(); i++)
			{
				if (button.onClick.GetPersistentTarget(i).GetType().Name + "." + button.onClick.GetPersistentMethodName(i) == method)
				{
					return true;
				}
			}
			return false;
		}, output);
	}

	static void TapButton(string name, int index, Predicate<Button> match, TextWriter output)
	{
		var buttons = new List<Button>();
		foreach (GameObject go in Walk(true))
		{
			Button button = go.GetComponent<Button>();
			if (button != null && match(button))
			{
				buttons.Add(button);
			}
		}
		if (index >= buttons.Count)
		{
			output.WriteLine("no button " + name + (index > 0 ? " " + index : string.Empty));
		}
		else if (!buttons[index].interactable)
		{
			output.WriteLine(name + " can't be tapped");
		}
		else
		{
			buttons[index].onClick.Invoke();
		}
	}

	/// <summary>
	/// Drags across the bowl's tiles in the order of the letters and lets go. A letter that names the
	/// tile before the last goes back onto it. The notices that the word brought up are printed.
	/// </summary>
	static void Swipe(string letters, TextWriter output)
	{
		var tiles = new List<Letter>();
		var notices = new List<UINotificaiton>();
		foreach (GameObject go in Walk(true))
		{
			if (go.GetComponent<Letter>() != null)
			{
				tiles.Add(go.GetComponent<Letter>());
			}
			notices.Add(go.GetComponent<UINotificaiton>());
		}
		var path = new List<Letter>();
		Vector3 point = Vector3.zero;
		foreach (char c in letters)
		{
			Letter tile;
			if (path.Count > 1 && path[path.Count - 2].GetLetter() == c.ToString())
			{
				tile = path[path.Count - 2];
				path.RemoveAt(path.Count - 1);
			}
			else
			{
				tile = tiles.Find(l => l.GetLetter() == c.ToString() && !path.Contains(l));
				if (tile == null)
				{
					output.WriteLine("no tile " + c);
					break;
				}
				path.Add(tile);
			}
			point = Camera.main.WorldToScreenPoint(tile.transform.position);
			Input.SetPointer(point, true);
			Engine.RunFrame();
		}
		Input.SetPointer(point, false);
		Engine.RunFrame();
		foreach (GameObject go in Walk(true))
		{
			UINotificaiton notice = go.GetComponent<UINotificaiton>();
			if (notice != null && !notices.Contains(notice))
			{
				output.WriteLine("notice: " + notice.m_TextContent.text);
			}
		}
	}

	/// <summary>
	/// What is shown: each active text, button and sprite.
	/// </summary>
	static void PrintScreen(TextWriter output)
	{
		foreach (GameObject go in Walk(true))
		{
			Text text = go.GetComponent<Text>();
			Button button = go.GetComponent<Button>();
			Image image = go.GetComponent<Image>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			Transform label = go.transform.Find("Text");
			if (button != null)
			{
				output.WriteLine("button " + go.name + (label != null ? ": " + label.GetComponent<Text>().text : string.Empty) + (button.interactable ? string.Empty : " (can't be tapped)"));
			}
			else if (image != null && image.sprite != null)
			{
				output.WriteLine("image " + go.name + ": " + image.sprite.name);
			}
			if (text != null && text.text != string.Empty && !(go.name == "Text" && go.transform.parent.GetComponent<Button>() != null))
			{
				output.WriteLine("text " + go.name + ": " + text.text);
			}
			if (sprite != null && sprite.sprite != null)
			{
				output.WriteLine("sprite " + go.name + ": " + sprite.sprite.name);
			}
		}
	}
}
