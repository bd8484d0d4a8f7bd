// The short host that plays Unity's part: chooses the data folder, loads the first scene ("Loading"), runs
// frames and reads commands from standard input, one a line:
//   run N            run N frames (60 a second)
//   tilt X Y         set Input.acceleration (x, y; z stays -1)
//   joystick X Y     set the joystick axes (Horizontal, Vertical)
//   press NAME       press the active button on the object named NAME
//   slide NAME V     move the active slider on the object named NAME to V
//   type NAME TEXT   type TEXT into the active input field on the object named NAME
//   drag NAME DX     drag the active object named NAME (a ScrollRect) by DX over 10 frames and let go
//   key NAME         press a key for one frame (e.g. Escape)
//   click            tap the screen (mouse button 0 down) for one frame
//   scene NAME       load the scene named (one the game's menus do not lead to, such as a tool scene)
//   popup PATH       open the prefab at that Resources path as a popup (one no menu opens, e.g. UI/TutorialControl)
//   relay            go on from a cleared stage to the next map in the same scene (Global.RelayPlayGame)
//   pause / resume   send OnApplicationPause(true / false) to the game, as a phone does on leaving and coming back
//   show             print the scene and the texts and button names of the active UI (shrunk: scaled to 0)
//   quit             stop
// With no input at all it runs 600 frames and stops. The data folder is the first argument, else the
// UNITY_DATA_PATH environment variable, else ./data. When GAME_SERVER_PORT is set, the game server stand-in
// answers on 127.0.0.1 at that port while the host runs.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0)
		{
			Application.persistentDataPath = System.IO.Path.GetFullPath(args[0]);
		}
		Console.WriteLine("[host] data folder " + Application.persistentDataPath);
		if (Environment.GetEnvironmentVariable("HOST_LOG") != "0")
		{
			Engine.log = Console.Out;
		}

		int port;
		GameServer server = null;
		if (int.TryParse(Environment.GetEnvironmentVariable(GameServer.PORT_SETTING), out port) && port > 0)
		{
			server = GameServer.Start(port);
			Console.WriteLine("[host] game server on 127.0.0.1:" + port);
		}

		Layout.Register();
		Engine.LoadSceneNow("Loading");

		bool anyInput = false;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			anyInput = true;
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			if (!Command(words))
			{
				break;
			}
			if (Application.quitRequested)
			{
				break;
			}
		}
		if (!anyInput)
		{
			Run(600);
		}
		Console.WriteLine("[host] stopped after frame " + Time.frameCount);
		if (server != null)
		{
			server.Dispose();
		}
		return 0;
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Application.quitRequested; i++)
		{
			Engine.Frame();
		}
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "run":
				Run(w.Length > 1 ? int.Parse(w[1]) : 1);
				break;
			case "tilt":
				Input.acceleration = new Vector3(F(w[1]), F(w[2]), -1);
				break;
			case "joystick":
				Input.SetAxis("Horizontal", F(w[1]));
				Input.SetAxis("Vertical", F(w[2]));
				break;
			case "press":
				Press(string.Join(" ", w.Skip(1)));
				break;
			case "slide":
				Slider slider = Active<Slider>(w[1]);
				if (slider == null)
				{
					Console.WriteLine("[host] no active slider named " + w[1]);
					break;
				}
				slider.value = F(w[2]);
				Engine.Frame();
				break;
			case "type":
				InputField field = Active<InputField>(w[1]);
				if (field == null)
				{
					Console.WriteLine("[host] no active input field named " + w[1]);
					break;
				}
				field.text = string.Join(" ", w.Skip(2));
				break;
			case "drag":
				Drag(w[1], F(w[2]));
				break;
			case "key":
				KeyCode key;
				if (Enum.TryParse(w[1], out key))
				{
					Input.PressKey(key);
					Engine.Frame();
					Input.ReleaseKey(key);
				}
				break;
			case "click":
				Input.Click();
				Engine.Frame();
				break;
			case "scene":
				UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
				Engine.Frame();
				break;
			case "popup":
				PopupUtil.LoadPopup(Resources.Load<GameObject>(w[1]));
				break;
			case "relay":
				Global.instance.RelayPlayGame();
				break;
			case "pause":
			case "resume":
				Engine.ApplicationPause(w[0] == "pause");
				Console.WriteLine("[host] " + w[0]);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("[host] unknown command: " + string.Join(" ", w));
				break;
		}
		return true;
	}

	/// <summary>The T on the first active object named name that has one; null when none has.</summary>
	static T Active<T>(string name) where T : Component
	{
		return Engine.AllSceneObjects.Where(g => g.name == name && g.activeInHierarchy)
			.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static void Press(string name)
	{
		Button button = Active<Button>(name);
		if (button == null)
		{
			Console.WriteLine("[host] no active button named " + name);
			return;
		}
		Console.WriteLine("[host] press " + name + (button.Press() ? "" : " (not interactable)"));
	}

	/// <summary>A finger on the object moves DX in 10 frames and lifts while still moving.</summary>
	static void Drag(string name, float dx)
	{
		ScrollRect scroll = Active<ScrollRect>(name);
		if (scroll == null)
		{
			Console.WriteLine("[host] nothing to drag named " + name);
			return;
		}
		var e = new PointerEventData(EventSystem.current) { delta = new Vector2(dx / 10, 0) };
		scroll.OnBeginDrag(e);
		for (int i = 0; i < 10; i++)
		{
			scroll.OnDrag(e);
			Engine.Frame();
		}
		scroll.OnEndDrag(e);
		Console.WriteLine("[host] drag " + name + " " + dx);
	}

	static void Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine("[show] scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", frame " + Time.frameCount);
		foreach (GameObject go in Engine.ActiveObjects())
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			{
				sb.AppendLine("  text   " + go.name + ": " + text.text);
			}
			Image image = go.GetComponent<Image>();
			if (image != null && image.type == Image.Type.Filled)
			{
				sb.AppendLine("  fill   " + go.name + ": " + Mathf.RoundToInt(image.fillAmount * 100) + "%");
			}
			InputField input = go.GetComponent<InputField>();
			if (input != null)
			{
				sb.AppendLine("  input  " + go.name + ": " + input.text);
			}
			OnOffButtonObject toggle = go.GetComponent<OnOffButtonObject>();
			if (toggle != null)
			{
				sb.AppendLine("  toggle " + go.name + ": " + (toggle.isOn ? "on" : "off"));
			}
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled)
			{
				sb.AppendLine("  button " + go.name + (button.interactable ? "" : " (disabled)") + (go.transform.lossyScale.x == 0 ? " (shrunk)" : ""));
			}
		}
		foreach (string label in GUI.labels)
		{
			sb.AppendLine("  gui    " + label.Replace("\n", " / "));
		}
		Console.Write(sb.ToString());
	}
}
