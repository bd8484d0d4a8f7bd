// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs and the host drives here.
// Frame order: 2D triggers, Start/Update, invokes and coroutines, LateUpdate, end of frame (WaitForEndOfFrame,
// deferred Destroy, pending scene load). Messages are found by name on the runtime type, then its bases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static string pendingScene;
		static int endPhasesDone;
		static bool inEndPhase;

		/// <summary>Errors and exceptions logged while the game ran (tests assert on them).</summary>
		public static readonly List<string> errors = new List<string>();
		/// <summary>Where Debug.Log goes; null keeps it quiet.</summary>
		public static System.IO.TextWriter log;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys every object and clears the loop's state; the next test or run starts clean.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			// Objects made by OnDisable/OnDestroy while tearing down go too.
			foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); errors.Clear();
			pendingScene = null;
			SceneManagement.SceneManager.activeName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>Builds a scene at once (the first scene of a run).</summary>
		public static void LoadSceneNow(string name)
		{
			pendingScene = name;
			SwitchScene();
		}

		internal static void RequestScene(string name) { pendingScene = name; }
		public static string PendingScene { get { return pendingScene; } }

		internal static void Register(GameObject go) { objects.Add(go); }
		/// <summary>The scene's active objects, walked lazily: nothing may be made or destroyed while walking them.</summary>
		public static IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => g.activeInHierarchy); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !IsAssetTree(g)); }
		static bool IsAssetTree(GameObject g) { for (Transform t = g.transform; t != null; t = t.parentT) if (t.gameObject.isAsset) return true; return false; }
		public static IEnumerable<GameObject> AllSceneObjects { get { return SceneObjects().ToList(); } }

		/// <summary>Turns a built object into a prefab asset: it never runs and is only cloned by Instantiate.</summary>
		public static GameObject MakeAsset(GameObject go) { go.isAsset = true; go.keepOnLoad = true; return go; }

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (done()) return true; Frame(); }
			return done();
		}

		public static void Frame()
		{
			Time.Advance();
			Guard(Physics2D.Step);
			List<Behaviour> list = Behaviours();
			foreach (Behaviour b in list)
			{
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start", null, false); }
			}
			foreach (Behaviour b in list) if (b.started && b.isActiveAndEnabled) Send(b, "Update", null, false);
			RunInvokes();
			ResumeCoroutines(false);
			List<Behaviour> late = Behaviours();
			foreach (Behaviour b in late) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate", null, false);
			GUI.labels.Clear();
			// OnGUI runs once per frame here. Unity calls it at least twice a frame, once for
			// layout and once for repaint, and once more for each input event.
			foreach (Behaviour b in late) if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI", null, false);
			inEndPhase = true;
			ResumeCoroutines(true);
			inEndPhase = false;
			endPhasesDone++;
			RunDestroyQueue();
			if (pendingScene != null) SwitchScene();
			Input.EndFrame();
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in ActiveObjects())
			{
				foreach (Component c in go.components.ToArray()) if (c is Behaviour && !c.destroyed) list.Add((Behaviour)c);
			}
			return list;
		}

		static void SwitchScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			SceneManagement.SceneManager.activeName = name;
			if (log != null) log.WriteLine("[scene] " + name + " (frame " + Time.frameCount + ")");
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Guard(build);
			SceneManagement.SceneManager.RaiseLoaded(name);
		}

		// ---------- lifetime ----------
		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (!c.awoken) { c.awoken = true; if (b != null) Send(b, "Awake", null, false); }
			if (b != null && b.enabledFlag && !b.enabledNotified && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enabledNotified = true;
				Send(b, "OnEnable", null, false);
			}
		}

		static void Walk(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform ch in go.transform.children.ToArray()) if (ch.gameObject.activeSelfFlag) Walk(ch.gameObject, into);
		}

		internal static void Activate(GameObject go)
		{
			var list = new List<GameObject>();
			Walk(go, list);
			foreach (GameObject g in list)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!c.destroyed && g.activeInHierarchy) Awaken(c);
				}
			}
		}

		internal static void Deactivate(GameObject go)
		{
			var list = new List<GameObject>();
			Walk(go, list);
			foreach (GameObject g in list)
			{
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.enabledNotified) { b.enabledNotified = false; Send(b, "OnDisable", null, false); }
					if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (b.enabledFlag) Awaken(b);
			else if (b.enabledNotified) { b.enabledNotified = false; Send(b, "OnDisable", null, false); }
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroyQueue()
		{
			var due = destroyQueue.Where(p => p.Value <= Time.time).ToList();
			foreach (var p in due) destroyQueue.Remove(p);
			foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.transform.parentT = null;
				return;
			}
			Component c = obj as Component;
			if (c is Transform) { DestroyNow(c.gameObject); return; }
			if (c != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enabledNotified) { b.enabledNotified = false; Send(b, "OnDisable", null, false); }
				Teardown(c);
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
			foreach (Component c in go.components.ToArray()) Teardown(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>A destroyed component's end: its coroutines and invokes stop, OnDestroy if it woke, and it is marked.</summary>
		static void Teardown(Component c)
		{
			if (c is MonoBehaviour) { StopAllCoroutines((MonoBehaviour)c); CancelInvoke((MonoBehaviour)c, null); }
			if (c.awoken && c is Behaviour) Send(c, "OnDestroy", null, false);
			c.destroyed = true;
		}

		// ---------- messages ----------
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == argCount) return m;
			return null;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				var declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				// The first class that declares the name wins; overrides are reached through the virtual call.
				if (declared.Length > 0) { list.AddRange(declared); break; }
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		/// <summary>OnApplicationPause(pause) to every active script, as a phone's leaving the app and coming back send it.</summary>
		public static void ApplicationPause(bool pause)
		{
			foreach (MonoBehaviour script in ActiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList()) Send(script, "OnApplicationPause", pause, true);
		}

		/// <summary>Calls a message on one component; true when a method of that name was found.</summary>
		public static bool Send(Component target, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			object[] args = null;
			if (hasArg)
			{
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; args = new[] { arg }; break; }
				}
			}
			if (pick == null)
			{
				foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { pick = m; args = new object[0]; break; }
			}
			if (pick == null)
			{
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].HasDefaultValue) { pick = m; args = new[] { ps[0].DefaultValue }; break; }
				}
			}
			if (pick == null) { LogError("Failed to call function " + name + " of class " + target.GetType().Name); return true; }
			try
			{
				object r = pick.Invoke(target, args);
				IEnumerator e = r as IEnumerator;
				if (e != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, e);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
			return true;
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { LogException(ex); }
		}

		public static void LogError(string msg)
		{
			errors.Add(msg);
			Console.Error.WriteLine("[error] " + msg);
		}

		public static void LogException(Exception ex)
		{
			errors.Add(ex.ToString());
			Console.Error.WriteLine("[exception] " + ex);
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, object key)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner != owner) continue;
				if (ReferenceEquals(co, key) || ReferenceEquals(co.root, key) || (key is string && co.methodName == (string)key)) Finish(co);
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (ReferenceEquals(co.owner, owner)) Finish(co);
		}

		static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

		static void Step(Coroutine co)
		{
			co.waiting = null; co.kind = Coroutine.Wait.None;
			while (co.stack.Count > 0)
			{
				if (co.done) return;
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { LogException(ex); Finish(co); return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waiting = y;
				co.yieldFrame = Time.frameCount;
				if (y is WaitForEndOfFrame) { co.kind = Coroutine.Wait.EndOfFrame; co.target = inEndPhase ? endPhasesDone + 1 : endPhasesDone; }
				else if (y is WaitForSeconds) { co.kind = Coroutine.Wait.Seconds; co.until = Time.time + ((WaitForSeconds)y).seconds; }
				else if (y is WaitForSecondsRealtime) { co.kind = Coroutine.Wait.Realtime; co.until = Time.unscaledTime + ((WaitForSecondsRealtime)y).seconds; }
				else if (y is Coroutine) co.kind = Coroutine.Wait.Routine;
				else if (y is AsyncOperation) co.kind = Coroutine.Wait.Async;
				else co.kind = Coroutine.Wait.Frame;
				return;
			}
			Finish(co);
		}

		static void ResumeCoroutines(bool endPhase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null) { Finish(co); continue; }
				bool ready;
				switch (co.kind)
				{
					case Coroutine.Wait.EndOfFrame: ready = endPhase && co.target <= endPhasesDone; break;
					case Coroutine.Wait.Frame: ready = !endPhase && Time.frameCount > co.yieldFrame; break;
					case Coroutine.Wait.Seconds: ready = !endPhase && Time.time >= co.until; break;
					case Coroutine.Wait.Realtime: ready = !endPhase && Time.unscaledTime >= co.until; break;
					case Coroutine.Wait.Routine: ready = !endPhase && ((Coroutine)co.waiting).done; break;
					case Coroutine.Wait.Async: ready = !endPhase && ((AsyncOperation)co.waiting).isDone; break;
					default: ready = !endPhase; break;
				}
				if (ready) Step(co);
			}
		}

		// ---------- Invoke ----------
		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Time.time < i.time) continue;
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				Send(i.owner, i.method, null, false);
			}
		}

		// ---------- Instantiate ----------
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

		internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (var pair in map.ToList())
			{
				Component src = pair.Key as Component;
				if (src == null || src is Transform) continue;
				CopyFields(src, (Component)pair.Value, map);
			}
			Transform rt = root.transform;
			if (parent != null) rt.SetParent(parent, false);
			if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
			root.activeSelfFlag = srcRoot.activeSelfFlag;
			if (root.activeInHierarchy) Activate(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.activeSelfFlag = false;
			go.tag = src.tag; go.layer = src.layer;
			map[src] = go;
			Transform s = src.transform, d = go.transform;
			map[s] = d;
			d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
			RectTransform rs = (RectTransform)s, rd = (RectTransform)d;
			rd.sizeDelta = rs.sizeDelta; rd.pivot = rs.pivot; rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(go);
				if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in s.children)
			{
				GameObject cg = CloneTree(ch.gameObject, map);
				cg.transform.parentT = d;
				d.children.Add(cg.transform);
				cg.activeSelfFlag = ch.gameObject.activeSelfFlag;
			}
			return go;
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
			}
		}

		static bool Serialized(FieldInfo f)
		{
			// Engine stand-in components keep all their state; game scripts keep what Unity serializes.
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in AllFields(src.GetType()))
			{
				if (f.IsInitOnly || f.IsLiteral || !Serialized(f)) continue;
				object v = f.GetValue(src);
				if (!IsCopyable(v)) continue;
				f.SetValue(dst, Remap(v, map));
			}
		}

		static bool IsCopyable(object v)
		{
			// Delegates count as copyable here, so a public or [SerializeField] delegate field is
			// carried into the clone. Any target inside the cloned tree is swapped for its clone
			// by Remap. Unity does not serialize delegates, so Instantiate leaves such a field as
			// the clone's own initializer made it.
			if (v == null || v is string || v is Object || v is Delegate || v.GetType().IsValueType) return true;
			Type t = v.GetType();
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return true;
			return t.IsSerializable || t.Assembly == typeof(Engine).Assembly;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Delegate d = v as Delegate;
			if (d != null)
			{
				Delegate result = null;
				foreach (Delegate one in d.GetInvocationList())
				{
					Object t = one.Target as Object;
					Object m;
					Delegate n = (!ReferenceEquals(t, null) && map.TryGetValue(t, out m)) ? Delegate.CreateDelegate(one.GetType(), m, one.Method) : one;
					result = Delegate.Combine(result, n);
				}
				return result;
			}
			Type type = v.GetType();
			if (type.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v;
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			if (!type.IsSerializable && type.Assembly != typeof(Engine).Assembly) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			// Every instance field of a nested serializable object is copied here, recursively,
			// including private and [NonSerialized] ones. Unity copies only the serialized fields
			// of such an object: public or [SerializeField] ones, and not [NonSerialized] ones.
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(copy, Remap(f.GetValue(v), map));
				}
			}
			return copy;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Step treats this like any yield it does not recognize, so the coroutine resumes on the next
	/// frame, after Update. Unity resumes it after the next fixed physics step.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	/// <summary>
	/// Unity's class is a CustomYieldInstruction with keepWaiting. This one is not an enumerator at
	/// all, so Step does not push it and instead waits on it by comparing Time.unscaledTime with
	/// the end it computed.
	/// </summary>
	public class WaitForSecondsRealtime { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitUntil : CustomYieldInstruction { Func<bool> p; public WaitUntil(Func<bool> p) { this.p = p; } public override bool keepWaiting { get { return !p(); } } }
	public class WaitWhile : CustomYieldInstruction { Func<bool> p; public WaitWhile(Func<bool> p) { this.p = p; } public override bool keepWaiting { get { return p(); } } }
	/// <summary>
	/// progress here is 0 until isDone and then 1. Unity reports the load's fraction and holds a
	/// scene load at 0.9 while allowSceneActivation is false.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } public float progress { get { return isDone ? 1 : 0; } } public bool allowSceneActivation { get; set; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, Frame, EndOfFrame, Seconds, Realtime, Routine, Async }
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal Wait kind;
		internal int yieldFrame, target;
		internal float until;
		internal bool done;
		internal string methodName;
		internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; this.root = root; stack.Push(root); }
	}
}
