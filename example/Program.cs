/*
 * Turns each typed line into calls on Host: scene loads, frames of 1/30 s, finger presses, trigger
 * contacts, UI clicks and a printed report of one object. Command switches on the first word, and
 * Find resolves names through Host.Matches. Bad numbers, missing words or unknown names print an
 * error without ending the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host's part: registers the scenes, loads "Intro" and plays the typed commands of README.md, one a line.
public static class Program
{
	// buttons and toggles whose event calls a method of another object, as the scene wires them
	static readonly Dictionary<string, string> targets = new Dictionary<string, string> { { "PauseButton", "EventSystem" }, { "LogInOutButton", "EventSystem" }, { "EffectsToggle", "Capsule" } };

	public static void Main()
	{
		Scenes.Register();
		Host.Load("Intro");
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
			Command(line);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "load": Host.Load(rest); break;
				// Seconds become frames at 30 a second, rounded: "wait 0.5" runs 15 frames, and
				// "wait 0.01" runs none.
				case "wait": for (int i = (int)Math.Round(float.Parse(words[1]) * 30); i > 0; i--) Host.Frame(); break;
				case "down": Host.Press(float.Parse(words[1]), float.Parse(words[2])); break;
				case "move": Host.Move(float.Parse(words[1]), float.Parse(words[2])); break;
				case "up": Host.Release(); break;
				case "touch":
				// The first name is a single word and the rest of the line is the second; touch
				// needs an enabled collider on both objects, part only on the first.
				case "part": Host.Touch(Find(words[1], true), Find(string.Join(" ", words.Skip(2)), words[0] == "touch"), words[0] == "touch"); break;
				// The last word is the method and the words before it are the object's name:
				// "click Main Button Press" calls Press from "Main Button".
				case "click": Click(Find(string.Join(" ", words.Skip(1).SkipLast(1)), false), words.Last()); break;
				case "show": Show(Find(rest, false)); break;
				default: Console.WriteLine("unknown command " + words[0]); break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
		{
			// Only these three kinds are caught, which covers parse errors, too few words and
			// Find's unknown names; the next line is then read.
			Console.WriteLine(e.Message);
		}
	}

	// the first active object of that name or path (for touch, the first whose collider is on), else an inactive one
	static GameObject Find(string name, bool solid)
	{
		// false sorts before true, so active objects come first, in Host.Matches order; with solid
		// set, inactive ones are already filtered out.
		GameObject found = Host.Matches(name).Where(g => !solid || g.activeInHierarchy && g.GetComponents<Collider2D>().Any(c => c.enabled)).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
		return found ?? throw new ArgumentException("no object named " + name + (solid ? " with its collider on" : ""));
	}

	// a UI button or toggle: a toggle flips first and passes its new value where the method takes one
	static void Click(GameObject button, string method)
	{
		Toggle toggle = button.GetComponent<Toggle>();
		if (toggle != null) toggle.isOn = !toggle.isOn;
		GameObject target = targets.TryGetValue(button.name, out string name) ? GameObject.Find(name) : button;
		MonoBehaviour[] receivers = target.GetComponents<MonoBehaviour>().Where(b => b.GetType().GetMethod(method) != null).ToArray();
		if (receivers.Length == 0) Console.WriteLine(target.name + " has no " + method);
		// The calls run inside the next frame, after its Start calls and before its Updates.
		Host.Frame(() =>
		{
			foreach (MonoBehaviour b in receivers) Host.Call(b, method, toggle?.isOn);
		});
	}

	static void Show(GameObject g)
	{
		Vector3 position = g.transform.position;
		string screen = "";
		if (Camera.main != null && (g.GetComponent<Renderer>() != null || g.GetComponent<Collider2D>() != null))
		{
			Vector3 view = Camera.main.WorldToViewportPoint(position);
			screen = ", on screen at " + Format(view.x * Screen.width) + " " + Format(view.y * Screen.height);
		}
		Console.WriteLine(g.name + (g.activeInHierarchy ? " (active)" : " (inactive)") + " at " + position + screen);
		// Skip(1) leaves out the Transform, the first component of every object.
		foreach (Component c in g.GetComponents<Component>().Skip(1))
		{
			IEnumerable<FieldInfo> fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.Name != "gameObject" && f.Name != "name");
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + " " + Format(f.GetValue(c)))));
		}
		Texts(g.transform, "");
	}

	static void Texts(Transform parent, string path)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject child = parent.GetChild(i).gameObject;
			Text text = child.GetComponent<Text>();
			if (text != null) Console.WriteLine("  " + path + child.name + (child.activeInHierarchy && text.enabled ? ": " : " (hidden): ") + Format(text.text));
			Texts(child.transform, path + child.name + "/");
		}
	}

	/// <summary>
	/// Order matters: Component comes before Object so that a component shows its object's name,
	/// and string and IDictionary come before IEnumerable, which also matches them; floats keep two
	/// decimals at most, so 3.14159 prints 3.14.
	/// </summary>
	static string Format(object value) => value switch
	{
		null => "none",
		Component c => c.gameObject.name,
		UnityEngine.Object o => o.name,
		string s => "\"" + s + "\"",
		float f => f.ToString("0.##"),
		System.Collections.IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + " " + d[k])) + "}",
		System.Collections.IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
		_ => value.ToString()
	};
}
