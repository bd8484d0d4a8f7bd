// Stand-in for the Unity engine (UnityEngine): time, input, application, screen, PlayerPrefs, Resources,
// Debug, placeholder assets, audio and rendering components. Nothing is drawn or played; state is kept so the
// game's code reads back what it set. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Unscaled seconds per frame the host runs.</summary>
		public static float frameTime = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Unlike Unity, where this is wall-clock time since startup, here it is the sum of the
		/// fixed frame times that Advance adds, so it never counts real time spent inside a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// This returns the same value as Time.time; Unity counts from the last scene load instead.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = frameTime;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			unscaledTime += frameTime;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public int fingerId; public Vector2 position; public Vector2 deltaPosition; public TouchPhase phase; }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	/// <summary>Input set by the host (tilt, keys, clicks); "down" states last one frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// No touches ever arrive in this stub: the count is always 0 and GetTouch gives a default
		/// Touch for any index, unlike Unity, which reports the device's touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int i) { return new Touch(); }
		public static bool multiTouchEnabled { get; set; }
		/// <summary>
		/// Fixed at Portrait here, whatever the host does; Unity reports the device's actual
		/// orientation.
		/// </summary>
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		/// <summary>
		/// This gives the same value as GetAxis, since neither smooths anything here; in Unity only
		/// GetAxisRaw skips the smoothing that GetAxis applies.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static void SetAxis(string name, float v) { axes[name] = v; }
		public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
		public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
		/// <summary>
		/// A click sets the down and up flags in the same frame but never the held flag, so
		/// GetMouseButton stays false for it, unlike a real press in Unity.
		/// </summary>
		public static void Click(int b = 0) { mouseDown[b] = true; mouseUp[b] = true; }
		internal static void EndFrame() { down.Clear(); up.Clear(); for (int i = 0; i < 3; i++) { mouseDown[i] = mouseUp[i] = false; } }
		internal static void Reset() { EndFrame(); held.Clear(); axes.Clear(); acceleration = new Vector3(0, 0, -1); }
	}

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataFolder;
		/// <summary>The data folder: the host's argument, else the UNITY_DATA_PATH environment variable, else ./data.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null) dataFolder = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			set { dataFolder = value; }
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string version { get; set; } = "1.0.0";
		public static string identifier { get { return "com.example.game"; } }
		public static string bundleIdentifier { get { return identifier; } }
		/// <summary>The device language: the UNITY_SYSTEM_LANGUAGE environment variable (a SystemLanguage name), else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE") ?? "", out l) ? l : SystemLanguage.English;
			}
		}
		/// <summary>
		/// Platform, editor, mobile and reachability values are fixed here rather than read from
		/// the device as Unity does.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>
		/// The URL is only recorded and printed; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("[OpenURL] " + url); }
		public static bool quitRequested;
		/// <summary>
		/// Only a flag is raised and a line printed; the program keeps running, whereas Unity's
		/// Quit ends the player.
		/// </summary>
		public static void Quit() { quitRequested = true; Console.WriteLine("[Application.Quit]"); }
	}

	public static class QualitySettings { public static int vSyncCount { get; set; } }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get; set; } = 320;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }

	/// <summary>PlayerPrefs kept as JSON in the data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		/// <summary>
		/// Every set writes the whole file at once, while Unity writes PlayerPrefs to disk only on
		/// Save or when the application quits.
		/// </summary>
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v); }
		public static int GetInt(string key, int def = 0) { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def; }
		public static float GetFloat(string key, float def = 0) { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : def; }
		public static string GetString(string key, string def = "") { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def; }
	}

	/// <summary>Resources: text from src/Resources (copied beside the program), prefabs from the Layout registry, placeholders for art and sound.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>Registers a prefab by its Resources path; it is built on its first load.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; built.Remove(path); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Prefab(path);
				if (go != null) return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
				if (type != typeof(Object)) return null;
			}
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string file = TextFile(path);
				if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object)) return null;
			// A missing asset of any other type gives a new empty object named by its path, where
			// Unity's Resources.Load returns null.
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			return o;
		}
		/// <summary>
		/// Always empty here, whereas Unity returns every asset of the type found under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadUnusedAssets() { }

		static GameObject Prefab(string path)
		{
			GameObject go;
			if (built.TryGetValue(path, out go) && go != null) return go;
			Func<GameObject> build;
			if (!prefabs.TryGetValue(path, out build)) return null;
			go = build();
			Engine.MakeAsset(go);
			built[path] = go;
			return go;
		}

		static string TextFile(string path)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { if (Engine.log != null) Engine.log.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log("[warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.LogError(message == null ? "null" : message.ToString()); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Engine.LogException(e); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	// ---------- assets ----------
	public class TextAsset : Object
	{
		readonly string _text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _text = text; }
		public string text { get { return _text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
	}
	public class Texture : Object { public int width { get; set; } = 4; public int height { get; set; } = 4; }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
		public void ReadPixels(Rect r, int x, int y) { }
		public void Apply() { }
		/// <summary>
		/// Encoding yields no bytes and LoadImage keeps neither the data nor the size while still
		/// reporting success; Unity encodes and decodes real image data.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return true; }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 4, 4);
		public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, name = t == null ? "" : t.name }; }
	}
	public class Font : Object { }
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Material() { }
		public Material(Shader s) { shader = s; }
		/// <summary>
		/// Only the shader and colour are copied, not values set through SetFloat, SetColor or
		/// SetTexture, unlike Unity's copy constructor, which copies all properties.
		/// </summary>
		public Material(Material m) { if (m != null) { shader = m.shader; color = m.color; } }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public void SetFloat(string name, float v) { props[name] = v; }
		public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetColor(string name, Color c) { props[name] = c; }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public void SetTextureOffset(string name, Vector2 o) { props[name] = o; }
		/// <summary>
		/// Every property name counts as present here, while Unity checks the shader's properties.
		/// </summary>
		public bool HasProperty(string name) { return true; }
	}
	public class AudioClip : Object { public float length { get { return 1f; } } }

	// ---------- components without behaviour ----------
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		/// <summary>
		/// Playing sets the flag even with no clip, and neither time nor isPlaying changes
		/// afterwards, since nothing plays; PlayOneShot leaves both untouched.
		/// </summary>
		public void Play() { isPlaying = true; time = 0; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
	}
	public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Material material { get; set; } = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// Visibility follows the enabled flag only; Unity reports whether any camera renders the
		/// object.
		/// </summary>
		public bool isVisible { get { return enabled; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time { get; set; } public void Clear() { } }
	public class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } }

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public class AnimatorControllerParameter { public string name; public AnimatorControllerParameterType type; }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public struct AnimatorStateInfo { }
	/// <summary>A script on an Animator state (in Unity a ScriptableObject); told when its state ends.</summary>
	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}
	/// <summary>
	/// A state of the controller as a layout builds it: the trigger that leads to it (null: the entry state,
	/// played when the animator is enabled), its clip's length, the animation events the clip sends at its end
	/// (methods on the animator's object), and the behaviours told when it ends.
	/// </summary>
	public class AnimatorState
	{
		public string trigger;
		public float length;
		public string[] events = new string[0];
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
	}
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public AnimatorUpdateMode updateMode { get; set; }
		/// <summary>The controller's states; with none, parameters are only kept.</summary>
		public AnimatorState[] states = new AnimatorState[0];
		AnimatorState current;
		float stateTime;
		void OnEnable() { Enter(states.FirstOrDefault(s => s.trigger == null)); }
		void Update()
		{
			// The first state, in array order, whose trigger is set is entered, and its trigger is
			// consumed; a state ends once, after its length, and nothing follows it.
			AnimatorState next = states.FirstOrDefault(s => s.trigger != null && GetBool(s.trigger));
			if (next != null) { values.Remove(next.trigger); Enter(next); }
			if (current == null) return;
			stateTime += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (stateTime < current.length) return;
			AnimatorState ended = current;
			current = null;
			foreach (string e in ended.events) gameObject.SendMessage(e, SendMessageOptions.DontRequireReceiver);
			foreach (StateMachineBehaviour b in ended.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
		}
		void Enter(AnimatorState state) { current = state; stateTime = 0f; }
		/// <summary>The controller's parameters; a layout adds the ones its popups' code looks for.</summary>
		public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
		public float speed { get; set; } = 1f;
		public void SetTrigger(string name) { values[name] = true; }
		public void ResetTrigger(string name) { values.Remove(name); }
		public void SetBool(string name, bool v) { values[name] = v; }
		public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int v) { values[name] = v; }
		public void SetFloat(string name, float v) { values[name] = v; }
		/// <summary>
		/// Playing a state by name does nothing here, unlike Unity, which switches to it.
		/// </summary>
		public void Play(string state) { }
		public void Play(string state, int layer, float t) { }
		public void Rebind() { }
	}
	public class Animation : Behaviour { public bool Play() { return true; } public bool Play(string n) { return true; } public void Stop() { } public bool isPlaying { get { return false; } } }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
		public void Simulate(float t) { }
		public float startRotation { get; set; }
		float rate = 10f, lifetime = 5f;
		bool emitting = true;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }
		/// <summary>Modules are handles onto their system, as in Unity: setting a value on a copy changes the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
			public MinMaxCurve rateOverTime { get { return ps.rate; } set { ps.rate = value.constant; } }
		}
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve startLifetime { get { return ps.lifetime; } set { ps.lifetime = value.constant; } }
		}
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		/// <summary>
		/// When no camera is tagged MainCamera this falls back to any camera, where Unity returns
		/// null.
		/// </summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? FindObjectOfType<Camera>(); } }
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Always orthographic, ignoring the camera's rotation and rect; at 720 by 1280 with
			// size 5, h is 10, w is 5.625, and screen point (360, 640) maps to the camera's
			// position.
			float h = orthographicSize * 2, w = h * aspect;
			return transform.position + new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float h = orthographicSize * 2, w = h * aspect;
			Vector3 d = p - transform.position;
			return new Vector3((d.x / w + 0.5f) * Screen.width, (d.y / h + 0.5f) * Screen.height, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	// ---------- IMGUI and gizmos: nothing is drawn; the labels of the frame's OnGUI are kept as text ----------
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle { public TextAnchor alignment; public int fontSize; public GUIStyleState normal = new GUIStyleState(); public FontStyle fontStyle; }
	public static class GUI
	{
		public static Color color { get; set; }
		public static readonly List<string> labels = new List<string>();
		public static void Label(Rect r, string text) { labels.Add(text); }
		public static void Label(Rect r, string text, GUIStyle style) { labels.Add(text); }
		/// <summary>
		/// Buttons are never pressed in this stub and always return false.
		/// </summary>
		public static bool Button(Rect r, string text) { return false; }
	}
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawIcon(Vector3 p, string name) { }
		public static void DrawIcon(Vector3 p, string name, bool scale) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
	}
	public static class Handheld { public static void Vibrate() { } }
	public static class SystemInfo { public static string deviceUniqueIdentifier { get { return "device"; } } public static string deviceModel { get { return "host"; } } public static string operatingSystem { get { return "Android"; } } }
	public static class JsonUtility
	{
		/// <summary>
		/// System.Text.Json also reads and writes public properties, which Unity's JsonUtility
		/// leaves out; it serialises only public fields and fields marked SerializeField.
		/// </summary>
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
		public static string ToJson(object o) { return JsonSerializer.Serialize(o, o.GetType(), options); }
	}
}
