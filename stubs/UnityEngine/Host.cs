// Stand-in for the Unity engine: the scene, the frame loop and the host's input and view (Time, Screen, Input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		internal const double Epsilon = 1e-5;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static bool building;
		internal static double scaledTime;
		internal static double unscaledTime;

		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal sealed class PendingInvoke
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal bool cancelled;
		}

		public static void Reset()
		{
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			TweenManager.tweens.Clear();
			building = false;
			scaledTime = unscaledTime = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			AudioListener.volume = 1f;
			Application.platform = RuntimePlatform.Android;
			Screen.width = 1080;
			Screen.height = 1920;
			Input.pending.Clear();
			Input.down.Clear();
			Exceptions.Clear();
		}

		public static void LoadScene(Action build)
		{
			Reset();
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject root in roots.ToArray())
				AwakeTree(root);
		}

		/// <summary>
		/// Only Awake, Start and Update are sent here, plus OnMouseDown through Click; Unity also
		/// sends messages such as OnEnable, OnDisable, LateUpdate, FixedUpdate and OnDestroy, which
		/// this stub never calls.
		/// </summary>
		public static void Frame(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			scaledTime += Time.deltaTime;
			unscaledTime += dt;
			Time.frameCount++;
			Input.down.Clear();
			Input.down.UnionWith(Input.pending);
			Input.pending.Clear();

			List<MonoBehaviour> behaviours = Walk(roots, true).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(mb => mb.enabled).ToList();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.awoken && Running(mb))
					Awake(mb);
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Messages.Send(mb, "Start") is IEnumerator routine)
						StartRoutine(mb, routine, null);
				}
			}
			foreach (MonoBehaviour mb in behaviours.Where(mb => mb.started && mb.isActiveAndEnabled))
				Messages.Send(mb, "Update");

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && !Running(c.owner))
					Finish(c);
				else if (!c.done && c.Ready())
					c.Step();
			}

			foreach (PendingInvoke p in invokes.ToArray())
			{
				if (p.cancelled || scaledTime < p.due - Epsilon)
					continue;
				p.cancelled = true;
				invokes.Remove(p);
				if (Running(p.owner))
					Messages.Send(p.owner, p.method);
			}

			TweenManager.Update();
			Input.down.Clear();
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (double elapsed = 0; elapsed < seconds - Epsilon; elapsed += dt)
				Frame(dt);
		}

		public static IEnumerable<GameObject> AllObjects() { return Walk(roots, false); }

		public static GameObject Find(string name) { return AllObjects().FirstOrDefault(g => Matches(g, name)); }

		public static bool Click(string name)
		{
			GameObject g = AllObjects().FirstOrDefault(o => Matches(o, name) && Reachable(o) && HasClickTarget(o) && !Covered(o));
			if ((object)g == null)
				return false;
			Component[] list = g.components.ToArray();
			PointerEventData data = new PointerEventData();
			foreach (IPointerDownHandler h in list.OfType<IPointerDownHandler>())
				Guard(() => h.OnPointerDown(data));
			foreach (IPointerUpHandler h in list.OfType<IPointerUpHandler>())
				Guard(() => h.OnPointerUp(data));
			Button button = g.GetComponent<Button>();
			if ((object)button != null)
				Guard(() => button.onClick.Invoke());
			Toggle toggle = g.GetComponent<Toggle>();
			if ((object)toggle != null)
				Guard(toggle.Click);
			foreach (MonoBehaviour mb in list.OfType<MonoBehaviour>().Where(c => Messages.Has(c, "OnMouseDown")))
				Messages.Send(mb, "OnMouseDown");
			return true;
		}

		public static bool Type(string name, string text)
		{
			GameObject g = AllObjects().FirstOrDefault(o => (object)o.GetComponent<InputField>() != null && Matches(o, name) && Reachable(o) && !Covered(o));
			if ((object)g == null)
				return false;
			g.GetComponent<InputField>().text = text;
			return true;
		}

		public static void PressKey(KeyCode key) { Input.pending.Add(key); }

		public static string Render()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in Walk(roots, true))
			{
				Canvas canvas = g.GetComponent<Canvas>();
				if ((object)canvas == null || !canvas.enabled)
					continue;
				bool hidden = Groups(g).Any(cg => cg.alpha <= 0f);
				StringBuilder lines = new StringBuilder();
				RenderChildren(g.transform, 1, hidden, lines);
				if (!hidden || lines.Length > 0)
					sb.Append('[').Append(g.name).Append("]\n").Append(lines);
			}
			List<GameObject> units = Walk(roots, true).Where(g => g.components.Any(c => Messages.Has(c, "OnMouseDown")) && (object)NearestCanvas(g) == null).ToList();
			if (units.Count > 0)
				sb.Append("[World]\n");
			foreach (GameObject g in units)
				sb.Append("Unit ").Append(g.name).Append('\n');
			return sb.ToString();
		}

		// Under a CanvasGroup of alpha 0 nothing shows, except below a group that ignores its parents.
		static void RenderChildren(Transform parent, int depth, bool hidden, StringBuilder sb)
		{
			foreach (Transform child in parent.children.ToArray())
			{
				GameObject g = child.go;
				if (!g.activeSelf || (object)g.GetComponent<Canvas>() != null)
					continue;
				List<CanvasGroup> groups = g.components.OfType<CanvasGroup>().Where(cg => cg.enabled).ToList();
				bool hide = (hidden && !groups.Any(cg => cg.ignoreParentGroups)) || groups.Any(cg => cg.alpha <= 0f);
				string pad = new string(' ', depth * 2);
				Button button = g.GetComponent<Button>();
				Toggle toggle = g.GetComponent<Toggle>();
				InputField field = g.GetComponent<InputField>();
				Text text = g.GetComponent<Text>();
				Image image = g.GetComponent<Image>();
				if (hide)
				{
				}
				else if ((object)button != null)
					sb.Append(pad).Append("Button ").Append(g.name).Append(Disabled(button)).Append('\n');
				else if ((object)toggle != null)
					sb.Append(pad).Append("Toggle ").Append(g.name).Append(toggle.isOn ? " on" : " off").Append(Disabled(toggle)).Append('\n');
				else if ((object)field != null)
					sb.Append(pad).Append("InputField ").Append(g.name).Append(": ").Append(OneLine(field.text)).Append('\n');
				else if ((object)text != null && text.enabled && text.text != "")
					sb.Append(pad).Append("Text ").Append(g.name).Append(": ").Append(OneLine(text.text)).Append('\n');
				else if ((object)image != null && image.enabled)
					sb.Append(pad).Append("Image ").Append(g.name).Append(" [").Append((object)image.sprite == null ? "none" : image.sprite.name).Append(']').Append(image.color.r + image.color.g + image.color.b < 3f ? " (tinted)" : "").Append('\n');
				RenderChildren(child, depth + 1, hide, sb);
			}
		}

		static string Disabled(Selectable s)
		{
			return s.interactable && s.enabled && Groups(s.gameObject).All(cg => cg.interactable) ? "" : " (disabled)";
		}

		static string OneLine(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }

		// The enabled CanvasGroups on the object and its ancestors, up to the first one that ignores its parents.
		static List<CanvasGroup> Groups(GameObject g)
		{
			List<CanvasGroup> list = new List<CanvasGroup>();
			for (Transform t = g.transform; (object)t != null; t = t.parentT)
			{
				List<CanvasGroup> own = t.go.components.OfType<CanvasGroup>().Where(cg => cg.enabled).ToList();
				list.AddRange(own);
				if (own.Any(cg => cg.ignoreParentGroups))
					break;
			}
			return list;
		}

		static Canvas NearestCanvas(GameObject g)
		{
			for (Transform t = g.transform; (object)t != null; t = t.parentT)
			{
				Canvas canvas = t.go.GetComponent<Canvas>();
				if ((object)canvas != null)
					return canvas;
			}
			return null;
		}

		// Active, its canvas on, its Selectable and every CanvasGroup above it interactable (groups also blocking raycasts).
		static bool Reachable(GameObject g)
		{
			Canvas canvas = NearestCanvas(g);
			Selectable s = g.GetComponent<Selectable>();
			return g.activeInHierarchy && ((object)canvas == null || canvas.enabled) && ((object)s == null || (s.interactable && s.enabled))
				&& Groups(g).All(cg => cg.interactable && cg.blocksRaycasts);
		}

		// A full-screen background drawn later (an enabled Image stretched over its canvas, raycasts not let through) takes the click.
		static bool Covered(GameObject g)
		{
			List<GameObject> drawn = Walk(roots, true);
			return drawn.Skip(drawn.IndexOf(g) + 1).Any(b => (object)NearestCanvas(b) != null && NearestCanvas(b).enabled && FullScreen(b.transform) && Groups(b).All(cg => cg.blocksRaycasts));
		}

		static bool FullScreen(Transform t)
		{
			Image image = t.GetComponent<Image>();
			for (; (object)t.GetComponent<Canvas>() == null; t = t.parentT)
			{
				if (!(t is RectTransform r) || r.anchorMin != Vector2.zero || r.anchorMax != Vector2.one || r.sizeDelta != Vector2.zero)
					return false;
			}
			return (object)image != null && image.enabled;
		}

		static bool HasClickTarget(GameObject g)
		{
			return g.components.Any(c => c is IPointerDownHandler || c is IPointerUpHandler || c is Button || c is Toggle || Messages.Has(c, "OnMouseDown"));
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// "A/B/C" matches an object named C under B under A.
		static bool Matches(GameObject g, string path)
		{
			string[] parts = path.Split('/');
			Transform t = g.transform;
			for (int i = parts.Length - 1; i >= 0; t = t.parentT, i--)
			{
				if ((object)t == null || t.go.name != parts[i])
					return false;
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// Depth-first, in order; activeOnly skips inactive objects and everything under them.
		internal static List<GameObject> Walk(IEnumerable<GameObject> tops, bool activeOnly)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in tops.ToArray())
				Collect(g, activeOnly, list);
			return list;
		}

		static void Collect(GameObject g, bool activeOnly, List<GameObject> list)
		{
			if (activeOnly && !g.activeSelf)
				return;
			list.Add(g);
			foreach (Transform child in g.transform.children)
				Collect(child.go, activeOnly, list);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
			}
		}

		// Awake on every component of the active part of the tree that has not had it yet.
		internal static void AwakeTree(GameObject root)
		{
			if (!root.activeInHierarchy)
				return;
			foreach (GameObject g in Walk(new[] { root }, true))
			{
				foreach (Component c in g.components.ToArray())
				{
					if (g.activeInHierarchy && !c.destroyed)
						Awake(c);
				}
			}
		}

		internal static void HierarchyChanged(GameObject g)
		{
			if (!g.activeInHierarchy)
				CleanUp();
			else if (!building)
				AwakeTree(g);
		}

		static bool Running(MonoBehaviour mb) { return !mb.destroyed && (object)mb.gameObject != null && mb.gameObject.activeInHierarchy; }

		// Ends coroutines whose object is gone or inactive, and invokes of destroyed behaviours.
		internal static void CleanUp()
		{
			foreach (Coroutine c in coroutines.Where(c => !Running(c.owner)).ToList())
				Finish(c);
			invokes.RemoveAll(p => p.owner.destroyed);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null || !Running(owner))
			{
				Debug.LogError("Coroutine couldn't be started" + (routine == null ? ": the routine is null." : " because the game object '" + owner.name + "' is inactive!"));
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get { return (float)Host.scaledTime; } }
		public static float unscaledTime { get { return (float)Host.unscaledTime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, with a fixed default of 1080 by 1920; Unity's Screen.width and
		/// Screen.height are read-only and report the real display.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	/// <summary>
	/// Only four keys, and their numbers differ from Unity's KeyCode values, so casts between
	/// KeyCode and int do not match Unity.
	/// </summary>
	public enum KeyCode { None, Escape, Space, Return }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>
		/// True only for keys queued with Host.PressKey before the current Host.Frame, and only
		/// while that frame runs (Start, Update, coroutines, invokes); outside a frame it is always
		/// false, whereas Unity reads the real device.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}
}
