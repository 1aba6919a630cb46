// The example host: plays Unity's part for the scripts of src/ on the stand-in engine (stubs/UnityEngine). It builds
// the scenes, sends the scripts' messages, takes typed commands and lets the engine print what is drawn and heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	static Dictionary<string, string> settings;
	static int levels; // the menu's level pictures
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Main(string[] args){
		// Numbers are parsed and printed the same way on every machine, while CurrentUICulture,
		// which the stub's Application.systemLanguage reads, stays as the system sets it.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Each argument is key=value, split at the first '=' only, so "LeftUpText=Score 5" keeps
		// its space; an argument without '=' or a repeated key throws here.
		settings = args.Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
		if(settings.ContainsKey("platform"))
			Application.platform = Enum.Parse<RuntimePlatform>(settings["platform"]);
		levels = settings.ContainsKey("Levels") ? int.Parse(settings["Levels"]) : 3;
		// Scene 0 is the menu, so the default 3 levels give a levelCount of 4.
		Application.levelCount = levels + 1;
		Screen.width = 800;
		Screen.height = 480;
		Build(0);
		// The first pass runs on an empty line, so a frame is drawn before any input; the loop
		// ends at end of input, at "quit", or once a script calls Application.Quit.
		for(string line = ""; line != null && line != "quit" && !Application.quitRequested; line = Console.ReadLine()){
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float seconds = 0.02f;
			switch(words.FirstOrDefault()){
				case "click":
					GUI.click = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
					// GUI y grows downward and Input y upward: click 400 350 at height 480 puts
					// the mouse at y 130.
					Input.mousePosition = new Vector3(GUI.click.Value.x, Screen.height - GUI.click.Value.y, 0);
					break;
				case "resize":
					Screen.width = int.Parse(words[1]);
					Screen.height = int.Parse(words[2]);
					break;
				case "wait":
					seconds = float.Parse(words[1]);
					break;
				case "win": // the game's own logic
					UserInterface.Instance.Mode = InterfaceMode.Win;
					break;
				case "lose":
					UserInterface.Instance.Mode = InterfaceMode.Loose;
					break;
			}
			Frame(seconds);
			if(Application.isLoadingLevel) // the level loads during the next frame
				Frame(0.02f);
			// A scene asked for by name is not built here, so the host stops.
			if(Application.asked is string){
				Console.WriteLine("Scene " + Application.asked + " loaded: it is not part of this project");
				break;
			}
			if(Application.asked != null){
				// The extra frame lets the new scene's scripts get Start, Update and OnGUI before
				// the next command.
				Build((int)Application.asked);
				Frame(0.02f);
			}
		}
		PlayerPrefs.Save();
	}

	static void Build(int level){
		// Every live object is dropped and started is cleared, so the new scene's scripts get
		// Awake below and Start in the next frame.
		foreach(Object o in Object.FindObjectsOfType(typeof(Object)))
			Object.Destroy(o);
		started.Clear();
		Application.loadedLevel = level;
		Application.asked = null;
		Application.isLoadingLevel = false;
		Console.WriteLine("Scene " + level);
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		ParentInterface ui = level == 0 ? camera.AddComponent<MainMenu>() : camera.AddComponent<UserInterface>();
		// Public string fields left null become empty before the settings below may set them.
		foreach(FieldInfo field in ui.GetType().GetFields())
			if(field.FieldType == typeof(string) && field.GetValue(ui) == null)
				field.SetValue(ui, "");
		if(ui is MainMenu)
			((MainMenu)ui).Levels = Enumerable.Range(1, levels).Select(i => new Texture2D(0, 0) { name = "Level" + i }).ToArray();
		else
			((UserInterface)ui).LevelNumber = level;
		foreach(KeyValuePair<string, string> setting in settings){
			// A key that names a public field sets it, converted to the field's type, as
			// BTMultiplayer=true sets a bool; keys with no such field are skipped.
			FieldInfo field = ui.GetType().GetField(setting.Key);
			if(field != null && setting.Key != "Levels") // a picture's field gets a blank picture of that name
				field.SetValue(ui, field.FieldType == typeof(Texture2D) ? new Texture2D(0, 0) { name = setting.Value } : Convert.ChangeType(setting.Value, field.FieldType));
		}
		foreach(MonoBehaviour script in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			script.Message("Awake");
	}

	static void Frame(float seconds){
		Time.deltaTime = seconds * Time.timeScale;
		Time.unscaledTime += seconds;
		Object[] scripts = Object.FindObjectsOfType(typeof(MonoBehaviour));
		// The script list is taken once, so scripts made during this frame begin in the next; each
		// gets Start once, before its first Update.
		foreach(MonoBehaviour script in scripts)
			if(started.Add(script))
				script.Message("Start");
		foreach(string message in new[] { "Update", "OnGUI" })
			foreach(MonoBehaviour script in scripts)
				script.Message(message);
		// A click is seen for one frame only.
		GUI.click = null;
	}
}
