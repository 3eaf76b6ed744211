// The start's commands: what a player's touches, keys, stick and tilt would do, sent as NGUI's UICamera
// and the engine send them, and `show` to read an object back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Commands
{
	/// <summary>
	/// Every reply, miss and error message is written here.
	/// </summary>
	private readonly TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads the same on any locale; "0,5" throws a
	/// FormatException, which Execute reports.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one command line; false once the line is `quit`.</summary>
	public bool Execute(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops runs of
		// spaces.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped, and the loop keeps running.
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				case "frames": Host.RunFrames(int.Parse(w[1])); break;
				case "key": Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
				case "tilt": Host.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
				case "stick":
					NGUIJoystick joystick = UnityEngine.Object.FindObjectOfType<NGUIJoystick>();
					if (joystick == null) output.WriteLine("no joystick in this scene");
					else joystick.JoystickAxis = Vector2.ClampMagnitude(new Vector2(F(w[1]), F(w[2])), 1f);
					break;
				case "click": Send(w, "OnClick", null); break;
				case "press": Send(w, "OnPress", true); break;
				case "release": Send(w, "OnPress", false); break;
				// The last two words are the drag delta, and the words between the command and
				// them form the path.
				case "drag": Send(w, "OnDrag", new Vector2(F(w[w.Length - 2]), F(w[w.Length - 1]))); break;
				// Object names may hold spaces, so the remaining words are joined back with single
				// spaces.
				case "show": Show(Find(string.Join(" ", w.Skip(1)))); break;
				default: output.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			output.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
		}
		return true;
	}

	void Send(string[] w, string message, object arg)
	{
		// "drag UI/Knob 5 -3" has four words, so 4 - 3 = 1 word of path.
		int pathWords = message == "OnDrag" ? w.Length - 3 : w.Length - 1;
		GameObject go = Find(string.Join(" ", w.Skip(1).Take(pathWords)));
		if (go == null) return;
		// Only OnClick passes a null arg, so it is sent with no parameter; DontRequireReceiver
		// lets objects without a handler ignore it.
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The object at a slash path from a scene root, active or not.</summary>
	public GameObject Find(string path)
	{
		// Splits at the first slash only: "UIRoot/A/B" becomes root "UIRoot" and child path "A/B"
		// for Transform.Find.
		string[] parts = path.Split(new[] { '/' }, 2);
		// Roots may share a name, so each one with that name is tried until one holds the path.
		foreach (GameObject root in Host.RootObjects())
		{
			if (root.name != parts[0]) continue;
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		output.WriteLine("no object at " + path);
		return null;
	}

	void Show(GameObject go)
	{
		if (go == null) return;
		Transform t = go.transform;
		output.WriteLine(string.Format("{0}: active {1}, position {2}, rotation {3}", go.name, go.activeInHierarchy, t.position, t.eulerAngles));
		// Passing true also lists labels on inactive children.
		foreach (UILabel label in go.GetComponentsInChildren<UILabel>(true))
			output.WriteLine("  label " + label.name + ": " + label.text);
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
		{
			if (script is UILabel) continue;
			var fields = script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
				.Where(f => f.DeclaringType.Assembly == script.GetType().Assembly)
				.Select(f => f.Name + "=" + Describe(f.GetValue(script)));
			output.WriteLine("  " + script.GetType().Name + (script.enabled ? "" : " (disabled)") + ": " + string.Join(", ", fields));
		}
	}

	static string Describe(object value)
	{
		if (value == null) return "null";
		// Unity's bool conversion is false for a destroyed object, so a destroyed reference also
		// prints "null".
		if (value is UnityEngine.Object o) return o ? o.name : "null";
		if (value is System.Collections.ICollection items) return "[" + items.Count + "]";
		// Rounds to at most two decimals: 1.2345 prints "1.23", and 2.0 prints "2".
		if (value is float f) return f.ToString("0.##", CultureInfo.InvariantCulture);
		return value.ToString();
	}
}
