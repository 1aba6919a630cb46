// A plain stand-in for the Unity engine, which can't run here: only the members that the scripts of src/ and the
// example host call. What it draws and plays is printed; the example host (example/) plays the rest of Unity's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		static List<Object> live = new List<Object>();

		protected void Register(){
			live.Add(this);
		}

		public static Object[] FindObjectsOfType(Type type){
			return live.Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>
		/// Removes only this object, at once; Unity destroys after the current Update loop and
		/// takes a GameObject's components with it.
		/// </summary>
		public static void Destroy(Object obj){
			live.Remove(obj);
		}

		/// <summary>
		/// Gives the bare name; Unity adds the type in parentheses.
		/// </summary>
		public override string ToString(){
			return name;
		}
	}

	public class GameObject : Object {
		List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			Register();
		}

		public Component AddComponent(Type type){ // the components that it requires first, as Unity does
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach(Type t in required.types)
					if(GetComponent(t) == null)
						AddComponent(t);
			Component component = (Component)Activator.CreateInstance(type);
			component.Attach(this);
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type){
			return components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal void Attach(GameObject owner){
			gameObject = owner;
			Register();
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// The stand-in's own: sends a message (Awake, Start, Update, OnGUI) as Unity does, to the most derived method
		// of that name, private or not.
		public void Message(string method){
			for(Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType){
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if(m != null){
					m.Invoke(this, null);
					return;
				}
			}
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			// The first live Camera; Unity's gives the first enabled camera tagged MainCamera.
			get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(); }
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type[] types;

		public RequireComponent(params Type[] types){
			this.types = types;
		}
	}

	public static class GUI {
		public static Vector2? click; // the stand-in's own: where the host clicked in this frame, in GUI coordinates

		static void Print(string what, object shown, Rect rect){
			Console.WriteLine(what + " " + shown + " " + rect);
		}

		static bool Clicked(Rect rect){
			if(click == null || !rect.Contains(click.Value))
				return false;
			click = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode = ScaleMode.StretchToFill){
			Print("DrawTexture", image, position);
		}

		/// <summary>
		/// Prints instead of drawing and ignores the style.
		/// </summary>
		public static bool Button(Rect position, Texture2D image, GUIStyle style){
			Print("Button", image, position);
			return Clicked(position);
		}

		public static bool Button(Rect position, string text, GUIStyle style){
			Print("Button", "\"" + text + "\"", position);
			return Clicked(position);
		}

		/// <summary>
		/// True only in a frame whose click falls inside, unlike Unity's, which is true in every
		/// frame while the button is held.
		/// </summary>
		public static bool RepeatButton(Rect position, Texture2D image, GUIStyle style){
			Print("RepeatButton", image, position);
			return Clicked(position);
		}

		public static void Label(Rect position, string text, GUIStyle style){
			Print("Label", "\"" + text + "\"", position);
		}
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public struct Color {
		public float r, g, b;
		public static Color black = new Color(0, 0, 0);

		public Color(float r, float g, float b){
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { UpperLeft, MiddleCenter }
	public enum ScaleMode { StretchToFill }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXEditor, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { Unknown, English, French, German, Italian, Russian, Spanish, Ukrainian }

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point){
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString(){
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, width, height);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector2(Vector3 v){
			return new Vector2(v.x, v.y);
		}
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Vector3 mousePosition; // screen coordinates, origin bottom left
		public static Touch[] touches = new Touch[0];
	}

	public static class Screen {
		public static int width, height, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Mathf {
		public static float Min(float a, float b){
			return Math.Min(a, b);
		}

		public static int Min(int a, int b){
			return Math.Min(a, b);
		}

		public static float Abs(float f){
			return Math.Abs(f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static float value {
			// NextDouble never reaches 1, while Unity's value can be 1.
			get { return (float)random.NextDouble(); }
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime; // the frame's seconds times timeScale, set by the host with each frame
		public static float unscaledTime; // the clock that audio runs on
	}

	public static class PlayerPrefs { // kept in a file beside the program
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> prefs = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0){
			int value;
			return prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value){
			prefs[key] = value;
		}

		public static bool HasKey(string key){
			return prefs.ContainsKey(key);
		}

		public static void Save(){
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Texture2D : Object {
		/// <summary>
		/// The size is ignored; Unity makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height){
			Register(); // a native texture, live until destroyed
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool mute;
		bool playing;
		float started;

		public bool isPlaying {
			get { return playing && (loop || Time.unscaledTime - started < clip.length); }
		}

		public void Play(){
			playing = true;
			started = Time.unscaledTime;
			Console.WriteLine("AudioSource.Play " + clip);
		}

		public void Stop(){
			if(isPlaying)
				Console.WriteLine("AudioSource.Stop " + clip);
			playing = false;
		}

		/// <summary>
		/// Only prints; Unity plays the clip from a temporary object at that position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position){
			Console.WriteLine("PlayClipAtPoint " + clip);
		}
	}

	public static class Resources { // the Resources folder beside the program
		static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path){
			string folder = Path.Combine(root, Path.GetDirectoryName(path));
			return Directory.Exists(folder) ? Read(Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()) : null;
		}

		public static Object[] LoadAll(string path){
			return Directory.GetFiles(Path.Combine(root, path)).OrderBy(f => f).Select(Read).ToArray();
		}

		static Object Read(string file){
			if(file == null)
				return null;
			string name = Path.GetFileNameWithoutExtension(file);
			switch(Path.GetExtension(file)){
				case ".png":
					return new Texture2D(0, 0) { name = name };
				case ".wav": // the data's size over the bytes a second, from the header
					byte[] wav = File.ReadAllBytes(file);
					return new AudioClip { name = name, length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) };
				default:
					return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static int levelCount; // set by the host, which builds the scenes
		public static bool isLoadingLevel;
		public static object asked; // the stand-in's own: the scene that a script asked for, its number or its name
		public static bool quitRequested; // the stand-in's own: Quit() was called
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static SystemLanguage systemLanguage {
			get {
				SystemLanguage language;
				return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// Only records the request, which the host builds after the frame; Unity loads the scene
		/// itself.
		/// </summary>
		public static void LoadLevel(int index){
			asked = index;
		}

		public static void LoadLevel(string name){
			asked = name;
		}

		public static void LoadLevelAsync(int index){
			asked = index;
			isLoadingLevel = true;
		}

		/// <summary>
		/// Only sets a flag that the host checks; Unity closes the player.
		/// </summary>
		public static void Quit(){
			quitRequested = true;
		}
	}
}
