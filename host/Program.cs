// The host program: it does Unity's part for the game's scripts. It builds the scenes (Scenes.cs),
// runs the frames and takes the player's input as typed commands, one a line.
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Reads typed commands one line at a time and carries each out against the running scenes. Main
/// registers the scenes, loads scene 0, then loops until quit is requested or input ends, printing
/// an exception's message (the inner one for reflected calls) instead of stopping. Run splits each
/// line and dispatches on its first word; call, key and load also advance the engine before the
/// next line is read. Find, Part, Call and Show resolve objects and components by name and use
/// reflection to invoke methods or print values, which Text formats.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene(0);
		Console.WriteLine("Scene 'menu' loaded. Commands: call OBJECT COMPONENT METHOD [ARG...], axis NAME VALUE, key KEY, wait SECONDS, show OBJECT [COMPONENT], load SCENE, quit");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
			}
		}
		// Runs after the loop, on quit or end of input, so the prefs set during the session are
		// written.
		PlayerPrefs.Save();
	}

	/// <summary> Carries out one command line. </summary>
	public static void Run(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so "  key
		// Space" gives ["key", "Space"]; a blank line does nothing.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			// A command with the wrong word count fails its guard and reaches default, so it is
			// reported as unknown.
			case "call" when w.Length >= 4:
				Call(Find(w[1], true), w[2], w[3], w.Skip(4).ToArray());
				Engine.EndOfFrame();
				break;
			case "axis" when w.Length == 3:
				// The invariant culture makes "0.5" parse the same on any locale.
				CrossPlatformInputManager.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
				break;
			case "key" when w.Length == 2:
				// Matches the name ignoring case, so "space" gives KeyCode.Space; an unknown name
				// throws, and Main prints it.
				Input.Press(Enum.Parse<KeyCode>(w[1], true));
				Engine.Frame();
				break;
			case "wait" when w.Length == 2:
				Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				break;
			case "show" when w.Length >= 2:
				Show(Find(w[1], false), w.Length > 2 ? w[2] : null);
				break;
			case "load" when w.Length >= 2:
				// The rest is joined back together because the split breaks scene names such as
				// "game 1".
				Application.LoadLevel(string.Join(" ", w.Skip(1)));
				Engine.EndOfFrame();
				break;
			case "quit":
				Engine.quitRequested = true;
				break;
			default:
				throw new ArgumentException("unknown command: " + line);
		}
	}

	static GameObject Find(string name, bool activeOnly)
	{
		// Scene objects are searched only when GameObject.Find returns null and the caller does
		// not require an active object.
		GameObject g = GameObject.Find(name) ?? (activeOnly ? null : Engine.SceneObjects().FirstOrDefault(o => o.name == name));
		return g ?? throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object " + name);
	}

	static Component Part(GameObject g, string type) =>
		g.GetComponents<Component>().FirstOrDefault(c => c.GetType().FullName == type || c.GetType().Name == type)
		?? throw new ArgumentException(g.name + " has no " + type);

	/// <summary> A tap: calls the public method, the arguments converted to its parameters' types. </summary>
	static void Call(GameObject g, string type, string method, string[] args)
	{
		Component c = Part(g, type);
		// A disabled script refuses the tap, as a disabled component would not respond.
		if (c is MonoBehaviour b && !b.enabled) throw new ArgumentException(g.name + "'s " + type + " is disabled");
		// The first public method with that name and argument count is taken.
		MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
			?? throw new ArgumentException(type + " has no public " + method + " with " + args.Length + " argument(s)");
		// Enum parameters parse by name ignoring case; others go through Convert.ChangeType, so
		// "3" becomes 3 for an int.
		object[] values = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
			: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		try
		{
			m.Invoke(c, values);
		}
		catch (TargetInvocationException e)
		{
			// Errors raised inside the method are logged and do not reach Main, so its error line
			// reports only bad commands.
			Debug.LogException(e.InnerException);
		}
	}

	/// <summary> What the inspector and the screen show of an object. </summary>
	static void Show(GameObject g, string type)
	{
		Console.WriteLine($"{g.name}: {(g.activeInHierarchy ? "active" : "inactive")}, tag {g.tag}, position {g.transform.position}, rotation {g.transform.eulerAngles}");
		foreach (Component c in type == null ? g.GetComponents<Component>() : new[] { Part(g, type) })
		{
			// The header line already prints the transform's position and rotation.
			if (c is Transform) continue;
			Type t = c.GetType();
			// Properties are listed only for engine components, leaving out those declared on
			// Component or Object and indexers.
			bool engine = t.Assembly == typeof(GameObject).Assembly;
			var values = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, f.GetValue(c)))
				.Concat(engine ? t.GetProperties().Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Object) && p.GetIndexParameters().Length == 0)
					.Select(p => (p.Name, p.GetValue(c))) : Enumerable.Empty<(string, object)>());
			Console.WriteLine("  " + t.FullName + ": " + string.Join(", ", values.Select(v => v.Item1 + "=" + Text(v.Item2))));
		}
	}

	/// <summary>
	/// A destroyed object compares equal to null and prints "null"; 1.23456f prints "1.235";
	/// game-assembly structs that are not enums expand their fields recursively.
	/// </summary>
	static string Text(object v) => v switch
	{
		null => "null",
		Object o => o == null ? "null" : o.name,
		string s => "\"" + s + "\"",
		Array a => "[" + string.Join(", ", a.Cast<object>().Select(Text)) + "]",
		float f => f.ToString("0.###", CultureInfo.InvariantCulture),
		_ when v.GetType().Assembly == typeof(GameManager).Assembly && v.GetType().IsValueType && !v.GetType().IsEnum =>
			"{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + "=" + Text(f.GetValue(v)))) + "}",
		_ => Convert.ToString(v, CultureInfo.InvariantCulture)
	};
}
