// The start: does the engine's part for one scene that holds every script, and runs its frames
// from commands typed on standard input. UnityEngine is the stand-in in stubs/, not the engine.
using System;
using System.IO;
using UnityEngine;

public class Program
{
	private readonly TextWriter output;
	private readonly NetworkLoader loader;
	private readonly CameraController textCam = new CameraController();
	private readonly offMesh front = new offMesh { meshZemla = new Renderer() };
	private readonly offMesh2 mesh2 = new offMesh2 { meshZemla = new Renderer() };
	private readonly offMesh3 mesh3 = new offMesh3 { meshZemla = new Renderer() };
	private readonly MonoBehaviour[] triggers;

	/// <summary>
	/// Sets the scene up as the engine's inspector would, and sends Start to each script.
	/// </summary>
	public Program(TextWriter output)
	{
		this.output = output;
		loader = new NetworkLoader
		{
			nextSceneID = 1,
			textStyle = new GUIStyle { fontSize = 30 },
			smallTextStyle = new GUIStyle { fontSize = 20 },
			rightCreateButtonPart = new Texture2D { name = "rightCreateButtonPart" },
			rightJoinButtonPart = new Texture2D { name = "rightJoinButtonPart" },
			leftButtonPart = new Texture2D { name = "leftButtonPart" },
			middleButtonPart = new Texture2D { name = "middleButtonPart" },
			rightButtonPart = new Texture2D { name = "rightButtonPart" }
		};
		mesh2.Front = front;
		mesh3.Front = front;
		triggers = new MonoBehaviour[] { new kor_tunel { textCam = textCam }, front, mesh2, mesh3 };
		loader.SendMessage("Start");
		textCam.SendMessage("Start");
		foreach (MonoBehaviour trigger in triggers) trigger.SendMessage("Start");
	}

	public static void Main()
	{
		Program program = new Program(Console.Out);
		string command;
		if (program.Frame(true))
		{
			while ((command = Console.ReadLine()) != null && program.Run(command)) { }
		}
		Network.Disconnect();
	}

	/// <summary>
	/// Carries out one command; false once the program ends.
	/// </summary>
	public bool Run(string command)
	{
		string[] word = command.Split(' ', 3);
		if (word[0] == "click" && word.Length == 3 && float.TryParse(word[1], out float x) && float.TryParse(word[2], out float y))
		{
			GUI.click = new Vector2(x, y);
			return Frame(false) && Frame(true);
		}
		if (word[0] == "type")
		{
			GUI.typed = command.Substring(Math.Min(5, command.Length));
			return Frame(false) && Frame(true);
		}
		if (word[0] == "enter" && word.Length == 3 && Enter(word[1], word[2])) return true;
		if (command == "") return Frame(true);
		if (command == "quit") return false;
		output.WriteLine("commands: click X Y | type TEXT | enter TAG kor_tunel|offMesh|offMesh2|offMesh3 | an empty line | quit");
		return true;
	}

	/// <summary>
	/// One frame: what came from the network, then the loader's OnGUI; its lines end with "--", or
	/// with the level that it loaded, which ends the program.
	/// </summary>
	private bool Frame(bool print)
	{
		Network.Dispatch();
		loader.SendMessage("OnGUI");
		GUI.click = null;
		GUI.typed = null;
		if (print)
		{
			foreach (string line in GUI.lines) output.WriteLine(line);
		}
		GUI.lines.Clear();
		if (Application.loadedLevel >= 0)
		{
			output.WriteLine("level " + Application.loadedLevel + " loaded");
			return false;
		}
		if (print) output.WriteLine("--");
		return true;
	}

	private bool Enter(string tag, string name)
	{
		MonoBehaviour trigger = Array.Find(triggers, t => t.GetType().Name == name);
		if (trigger == null) return false;
		trigger.SendMessage("OnTriggerEnter", new Collider { tag = tag });
		output.WriteLine("mayPerekl " + textCam.mayPerekl + ", offMesh " + front.meshZemla.enabled + ", offMesh2 "
			+ mesh2.meshZemla.enabled + ", offMesh3 " + mesh3.meshZemla.enabled + ", flag " + front.flag);
		return true;
	}
}
