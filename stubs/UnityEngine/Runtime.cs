// Engine stand-in (not Unity): the runtime - object registry, lifecycle calls, frames, coroutines, Invoke, Destroy, scene loads, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> loose = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<AudioSource> awakePlays = new List<AudioSource>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static bool adding;
		internal static int assetDepth;
		static List<GameObject> building;
		internal static string scene, pendingScene;
		static AsyncOperation pendingOp;

		internal static double time, unscaledTime;
		internal static float timeScale = 1f;
		internal static int frameCount;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		internal static Vector2? tap, pendingTap;
		internal static List<GuiRecord> records = new List<GuiRecord>(), lastFrame = new List<GuiRecord>();
		internal static string guiOwner;

		// Lists of engine objects are changed by reference: destroyed objects all equal null, and so each other.
		internal static void Drop<T>(List<T> list, T item) where T : class
		{
			list.RemoveAll(x => ReferenceEquals(x, item));
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			go.isAsset = assetDepth > 0;
			if (building != null && !go.isAsset)
			{
				go.pending = true;
				building.Add(go);
			}
		}

		// A scene object whose lifecycle runs: not an asset, not waiting for its builder, not destroyed.
		internal static bool Live(GameObject go) => !ReferenceEquals(go, null) && !go.destroyed && !go.isAsset && !go.pending;

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.isAsset || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in r.types)
				{
					if (t != null && go.GetComponent(t) == null)
					{
						AddComponent(go, t);
					}
				}
			}
			Component c = Create(type);
			if (c is Transform)
			{
				// A RectTransform takes the place of the plain Transform.
				Transform old = go.transform, t = (Transform)c;
				if (old.GetType() == type)
				{
					return old;
				}
				t.localPosition = old.localPosition;
				t.localRotation = old.localRotation;
				t.localScale = old.localScale;
				t.children = old.children;
				t.children.ForEach(child => child.parentT = t);
				t.parentT = old.parentT;
				if (!ReferenceEquals(t.parentT, null))
				{
					t.parentT.children[t.parentT.children.FindIndex(x => ReferenceEquals(x, old))] = t;
				}
				t.go = go;
				go.components[0] = t;
				old.destroyed = true;
				return t;
			}
			Attach(go, c);
			if (Live(go) && go.activeInHierarchy)
			{
				Wake(c);
			}
			return c;
		}

		static Component Create(Type type)
		{
			adding = true;
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				adding = false;
			}
		}

		static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Add(mb);
			}
		}

		// ---- lifecycle ----

		static MethodInfo Method(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t.Assembly != engine; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
				}
				methods[key] = m;
			}
			return m;
		}

		internal static object Call(MonoBehaviour target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null || m.GetParameters().Length != args.Length)
			{
				return null;
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			AudioSource audio = c as AudioSource;
			if (audio != null && audio.playOnAwake && !awakePlays.Exists(x => ReferenceEquals(x, audio)))
			{
				awakePlays.Add(audio);
			}
			if (mb == null)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.on && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.destroyed && go.activeInHierarchy)
				{
					Wake(c);
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				if (t.go.active && go.activeInHierarchy)
				{
					Activate(t.go);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				StopCoroutines(mb, null);
				if (mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				if (t.go.active)
				{
					Deactivate(t.go);
				}
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!Live(go))
			{
				return;
			}
			if (nowActive)
			{
				Activate(go);
			}
			else
			{
				Deactivate(go);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !Live(mb.go) || !mb.go.activeInHierarchy)
			{
				return;
			}
			if (mb.on && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
			else if (!mb.on && mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
		}

		static bool Runs(MonoBehaviour mb) => mb.started && mb.on && !mb.destroyed && mb.go.activeInHierarchy;

		internal static void Broadcast(string name, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.awoken && !mb.destroyed && Live(mb.go))
				{
					Call(mb, name, args);
				}
			}
		}

		// ---- frames ----

		internal static void Frame()
		{
			frameCount++;
			keys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			tap = pendingTap;
			pendingTap = null;
			foreach (AudioSource a in awakePlays.ToArray())
			{
				if (!a.destroyed && a.on && a.go.activeInHierarchy && !a.isPlaying && !ReferenceEquals(a.clip, null))
				{
					a.Play();
				}
			}
			awakePlays.Clear();
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Runs(mb))
				{
					Call(mb, "Update");
				}
			}
			RunInvokes();
			RunRoutines();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Runs(mb))
				{
					Call(mb, "LateUpdate");
				}
			}
			RunGui();
			KeyValuePair<Object, double>[] due = doomed.Where(d => d.Value <= time + 1e-5).ToArray();
			doomed.RemoveAll(d => d.Value <= time + 1e-5);
			foreach (KeyValuePair<Object, double> d in due)
			{
				DestroyNow(d.Key, true);
			}
			RunLoad();
			tap = null;
			keys = new HashSet<KeyCode>();
			time += Host.FrameStep * timeScale;
			unscaledTime += Host.FrameStep;
		}

		static void RunStarts()
		{
			// Objects made by a Start get their own Start in the same frame.
			for (int pass = 0; pass < 100; pass++)
			{
				MonoBehaviour[] ready = behaviours.Where(mb => !mb.started && mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy).ToArray();
				if (ready.Length == 0)
				{
					return;
				}
				foreach (MonoBehaviour mb in ready)
				{
					if (!mb.started && mb.onEnabled && !mb.destroyed)
					{
						mb.started = true;
						IEnumerator e = Call(mb, "Start") as IEnumerator;
						if (e != null)
						{
							StartCoroutine(mb, e);
						}
					}
				}
			}
		}

		static void RunGui()
		{
			records = new List<GuiRecord>();
			// OnGUI runs once per frame for each running behaviour, in guiDepth order. Unity calls
			// OnGUI several times per frame, once for each GUI event such as layout, repaint and
			// input.
			foreach (MonoBehaviour mb in behaviours.Where(mb => Runs(mb) && Method(mb.GetType(), "OnGUI") != null).OrderBy(mb => mb.guiDepth).ToArray())
			{
				if (!Runs(mb))
				{
					continue;
				}
				guiOwner = mb.GetType().Name;
				GUI.depth = mb.guiDepth;
				GUI.enabled = true;
				Call(mb, "OnGUI");
				mb.guiDepth = GUI.depth;
			}
			guiOwner = null;
			lastFrame = records;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (!ReferenceEquals(owner.go, null) && !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				// A coroutine waiting on this one goes on at once, as in Unity.
				c.done = true;
				Coroutine parent = routines.FirstOrDefault(p => ReferenceEquals(p.wait, c) && !p.done && p.frame <= frameCount && !p.owner.destroyed);
				if (parent != null)
				{
					Advance(parent);
				}
				return;
			}
			object y = c.routine.Current;
			IEnumerator nested = y as IEnumerator;
			if (nested != null)
			{
				y = StartCoroutine(c.owner, nested);
			}
			WaitForSeconds w = y as WaitForSeconds;
			c.until = w != null ? time + w.seconds : 0;
			c.frame = frameCount + 1;
			c.wait = y;
		}

		static bool Ready(Coroutine c)
		{
			if (frameCount < c.frame)
			{
				return false;
			}
			if (c.wait is WaitForSeconds)
			{
				return time + 1e-5 >= c.until;
			}
			Coroutine child = c.wait as Coroutine;
			AsyncOperation op = c.wait as AsyncOperation;
			return child != null ? child.done : op == null || op.isDone;
		}

		static void RunRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				MonoBehaviour mb = c.owner;
				if (mb.destroyed || !ReferenceEquals(mb.go, null) && !mb.go.activeInHierarchy)
				{
					c.done = true;
				}
				else if (Ready(c))
				{
					Advance(c);
				}
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in routines)
			{
				if (ReferenceEquals(c.owner, owner) && (routine == null || c.routine == routine))
				{
					c.done = true;
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, name = name, due = time + delay, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				MonoBehaviour mb = i.owner;
				if (mb.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (!invokes.Contains(i) || time + 1e-5 < i.due || !ReferenceEquals(mb.go, null) && !mb.go.activeInHierarchy)
				{
					continue;
				}
				if (i.repeat >= 0)
				{
					i.due += i.repeat;
				}
				else
				{
					invokes.Remove(i);
				}
				if (Method(mb.GetType(), i.name) == null)
				{
					Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + i.name + " couldn't be called.");
				}
				Call(mb, i.name);
			}
		}

		// ---- destroy and scene loads ----

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null) && !obj.destroyed)
			{
				doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
			}
		}

		internal static void DestroyNow(Object obj, bool callbacks)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				Kill(go, callbacks);
				Transform p = go.transform.parentT;
				if (!ReferenceEquals(p, null))
				{
					Drop(p.children, go.transform);
				}
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (c != null)
			{
				KillComponent(c, callbacks && Live(c.go));
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void Kill(GameObject go, bool callbacks)
		{
			bool live = callbacks && Live(go);
			foreach (Component c in go.components.ToArray())
			{
				KillComponent(c, live);
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				Kill(t.go, callbacks);
			}
			go.destroyed = true;
			Drop(objects, go);
		}

		static void KillComponent(Component c, bool callbacks)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (callbacks && mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable");
				}
				if (callbacks && mb.awoken)
				{
					Call(mb, "OnDestroy");
				}
				Drop(behaviours, mb);
			}
			c.destroyed = true;
			if (!(c is Transform) && !ReferenceEquals(c.go, null))
			{
				Drop(c.go.components, c);
			}
		}

		internal static void Keep(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.go : target as GameObject;
			if (!ReferenceEquals(go, null))
			{
				go.transform.root.go.kept = true;
			}
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingScene = name;
			pendingOp = op;
		}

		static void RunLoad()
		{
			if (pendingScene == null)
			{
				return;
			}
			string name = pendingScene;
			AsyncOperation op = pendingOp;
			pendingScene = null;
			pendingOp = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && !go.isAsset && !go.kept && ReferenceEquals(go.transform.parentT, null))
				{
					Kill(go, true);
				}
			}
			doomed.RemoveAll(d => d.Key.destroyed);
			Build(name);
			if (op != null)
			{
				// The operation finishes at the end of the frame that asked for it, with the whole
				// scene built in one step. A coroutine that yields it resumes in the next frame.
				// Unity loads asynchronously and may take several frames.
				op.isDone = true;
			}
		}

		// Runs a scene builder; the objects it makes wake once it returns, as a loaded scene does.
		internal static void Build(string name)
		{
			Action build;
			// Scenes here are builder actions registered in the scenes dictionary, not scene
			// files. An unknown name logs an error and leaves the current scene and its objects in
			// place, because the old roots have already been killed by RunLoad only when a load
			// runs.
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			scene = name;
			Host.Report("scene", name);
			List<GameObject> made = new List<GameObject>();
			building = made;
			try
			{
				build();
			}
			finally
			{
				building = null;
			}
			made.ForEach(go => go.pending = false);
			foreach (GameObject go in made)
			{
				if (go.activeInHierarchy)
				{
					Activate(go);
				}
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component comp = original as Component;
			GameObject src = comp != null ? comp.go : original as GameObject;
			if (ReferenceEquals(src, null))
			{
				// Copy is a MemberwiseClone, so the copy's reference fields share their targets
				// with the original. Unity's Instantiate of such an object serializes and
				// deserializes it, so its serialized fields get their own copies.
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(src, map, pairs);
			root.objName = src.objName + "(Clone)";
			Func<object, object> remap = v => Remap(v, map);
			for (int i = 0; i < pairs.Count; i += 2)
			{
				CopyFields(pairs[i], pairs[i + 1], remap);
			}
			Transform t = root.transform;
			if (!ReferenceEquals(parent, null))
			{
				t.SetParent(parent, false);
			}
			else
			{
				t.position = src.transform.position;
				t.rotation = src.transform.rotation;
			}
			if (position.HasValue)
			{
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			if (Live(root) && root.activeInHierarchy)
			{
				Activate(root);
			}
			return comp != null ? map[comp] : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.objName, false);
			go.tag = src.tag;
			go.active = src.active;
			map[src] = go;
			foreach (Component c in src.components)
			{
				// Engine components copy their whole state; scripts get a fresh instance and their
				// serialized fields, as Unity's Instantiate does.
				Component n = c.GetType().Assembly == engine ? (Component)c.Copy() : Create(c.GetType());
				Attach(go, n);
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			Transform t = go.transform;
			t.parentT = null;
			t.children = new List<Transform>();
			foreach (Transform child in src.transform.children)
			{
				Transform ct = CloneTree(child.go, map, pairs).transform;
				ct.parentT = t;
				t.children.Add(ct);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Func<object, object> remap)
		{
			if (src.GetType().Assembly == engine)
			{
				dst.Cloned(remap);
				return;
			}
			Behaviour b = src as Behaviour;
			if (b != null)
			{
				((Behaviour)dst).on = b.on;
			}
			for (Type t = src.GetType(); t.Assembly != engine; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Serialized(f))
					{
						f.SetValue(dst, remap(f.GetValue(src)));
					}
				}
			}
		}

		// Unity copies public and [SerializeField] fields of serializable types; the rest keep their initial values.
		static bool Serialized(FieldInfo f)
		{
			Type t = f.FieldType;
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
			{
				return false;
			}
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsArray && t.GetArrayRank() > 1)
			{
				return false;
			}
			return !t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Array a = v as Array;
			if (a != null)
			{
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
				{
					a.SetValue(Remap(a.GetValue(i), map), i);
				}
				return a;
			}
			IList l = v as IList;
			if (l != null)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
				{
					n.Add(Remap(e, map));
				}
				return n;
			}
			// Any other value is returned as is, so a field holding a plain class instance, or a
			// list of them, points to the same instances in the clone. Unity deep-copies fields of
			// [Serializable] plain classes and leaves fields of other classes at their initial
			// values.
			return v;
		}

		// ---- host ----

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			loose.ForEach(mb => mb.destroyed = true);
			objects.Clear();
			behaviours.Clear();
			loose.Clear();
			scenes.Clear();
			prefabs.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			awakePlays.Clear();
			building = null;
			assetDepth = 0;
			scene = pendingScene = null;
			pendingOp = null;
			time = unscaledTime = 0;
			timeScale = 1f;
			frameCount = 0;
			keys.Clear();
			pendingKeys.Clear();
			tap = pendingTap = null;
			records = new List<GuiRecord>();
			lastFrame = records;
			GUI.depth = 0;
			Resources.cache.Clear();
			Social.user = new Social.LocalUser();
		}
	}
}
