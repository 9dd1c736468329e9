// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, Transform, RectTransform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			if ((object)original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go)
				return (T)(Object)CloneTree(go, new Dictionary<Object, Object>());
			if (original is Component component)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				CloneTree(component.gameObject, map);
				return (T)map[component];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return (T)copy;
		}

		/// <summary>
		/// Takes effect at once: the object compares equal to null and leaves the hierarchy during
		/// this call, whereas Unity defers destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			if (obj is GameObject go)
				go.DestroyObject();
			else if (obj is Component component)
				component.DestroyComponent();
			else
				obj.destroyed = true;
		}

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null)
				return (object)b == null || b.destroyed;
			if ((object)b == null)
				return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object obj) { return (object)obj != null && !obj.destroyed; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			List<Component> originals = new List<Component>();
			GameObject root = CopyObject(original, map, originals);
			root.name = original.name + "(Clone)";
			Host.roots.Add(root);
			foreach (Component c in originals)
				FixFields((Component)map[c], map);
			foreach (Component c in originals)
			{
				Component copy = (Component)map[c];
				copy.go = (GameObject)map[c.go];
				if (copy is MonoBehaviour mb)
				{
					mb.awoken = false;
					mb.started = false;
				}
				if (copy is Transform t)
				{
					Transform source = (Transform)c;
					t.parentT = (object)source.parentT != null && map.TryGetValue(source.parentT, out Object p) ? (Transform)p : null;
					t.children = source.children.ConvertAll(child => (Transform)map[child]);
				}
			}
			if (!Host.building && root.activeInHierarchy)
				Host.AwakeTree(root);
			return root;
		}

		static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map, List<Component> originals)
		{
			GameObject copy = new GameObject(original.activeSelf);
			copy.name = original.name;
			map[original] = copy;
			foreach (Component c in original.components)
			{
				// MemberwiseClone copies every field, private and unserialized ones included,
				// whereas Unity's Instantiate copies only serialized fields; references held in
				// lists or arrays also keep pointing at the originals, because FixFields remaps
				// only fields that hold an Object directly.
				Component cc = (Component)c.MemberwiseClone();
				map[c] = cc;
				originals.Add(c);
				copy.components.Add(cc);
				if (cc is Transform t)
					copy.tr = t;
			}
			foreach (Transform child in original.transform.children)
				CopyObject(child.go, map, originals);
			return copy;
		}

		static void FixFields(Component copy, Dictionary<Object, Object> map)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type type = copy.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(flags))
				{
					if (f.FieldType.IsValueType)
						continue;
					object value = f.GetValue(copy);
					// A field pointing into the cloned tree is moved to the copy, and every
					// UnityEvent field is replaced by an empty one, so the copy starts with no
					// listeners; Unity keeps the persistent listeners set in the Inspector.
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(copy, mapped);
					else if (value is UnityEventBase)
						f.SetValue(copy, Activator.CreateInstance(value.GetType(), true));
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			this.components.Add(tr);
			Host.roots.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(bool active) { this.active = active; }

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed)
					return false;
				Transform t = tr;
				while ((object)t != null && t.go.active)
					t = t.parentT;
				return (object)t == null;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Host.HierarchyChanged(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Searches inactive objects too, while Unity's parameterless GetComponentInChildren and
		/// GetComponentsInChildren skip components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() { return InChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return InChildren<T>().ToArray(); }

		IEnumerable<T> InChildren<T>() { return Host.Walk(new[] { this }, false).SelectMany(g => g.components).OfType<T>(); }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return tr;
			if (type == typeof(RectTransform))
			{
				if (!(tr is RectTransform))
					ReplaceTransform(new RectTransform());
				return tr;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!Host.building && activeInHierarchy)
				Host.Awake(c);
			return c;
		}

		void ReplaceTransform(RectTransform rt)
		{
			Transform old = tr;
			rt.go = this;
			rt.localPosition = old.localPosition;
			rt.localScale = old.localScale;
			rt.rotation = old.rotation;
			rt.parentT = old.parentT;
			rt.children = old.children;
			foreach (Transform child in rt.children)
				child.parentT = rt;
			if ((object)old.parentT != null)
			{
				List<Transform> siblings = old.parentT.children;
				siblings[siblings.IndexOf(old)] = rt;
			}
			components[components.IndexOf(old)] = rt;
			old.destroyed = true;
			tr = rt;
		}

		internal void DestroyObject()
		{
			tr.Detach();
			foreach (GameObject g in Host.Walk(new[] { this }, false))
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			Host.CleanUp();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return (object)go == null ? null : go.transform; } }

		public override string name
		{
			get { return (object)go == null ? base.name : go.name; }
			set
			{
				if ((object)go == null)
					base.name = value;
				else
					go.name = value;
			}
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		internal void DestroyComponent()
		{
			if (this is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + name + "'.");
				return;
			}
			destroyed = true;
			if ((object)go != null)
				go.components.Remove(this);
			Host.CleanUp();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Changing this sends no OnEnable or OnDisable, as Unity does.
		/// </summary>
		public bool enabled { get; set; } = true;

		public bool isActiveAndEnabled
		{
			get { return enabled && !destroyed && (object)go != null && go.activeInHierarchy; }
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		// No hierarchy math: position is the stored local position.
		public Vector3 position
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Transform parent { get { return parentT; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		/// <summary>
		/// worldPositionStays is ignored, and the local position is kept either way; Unity, when it
		/// is true, adjusts the local values to keep the world position.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (Transform t = parent; (object)t != null; t = t.parentT)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own children.");
					return;
				}
			}
			Detach();
			parentT = parent;
			if ((object)parent == null)
				Host.roots.Add(go);
			else
				parent.children.Add(this);
			Host.HierarchyChanged(go);
		}

		internal void Detach()
		{
			if ((object)parentT != null)
				parentT.children.Remove(this);
			else
				Host.roots.Remove(go);
			parentT = null;
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				current = current.children.FirstOrDefault(child => child.go.name == part);
				if ((object)current == null)
					return null;
			}
			return current;
		}

		public void SetAsFirstSibling()
		{
			if ((object)parentT != null && parentT.children.Remove(this))
				parentT.children.Insert(0, this);
			else if ((object)parentT == null && Host.roots.Remove(go))
				Host.roots.Insert(0, go);
		}

		public int GetSiblingIndex() { return (object)parentT != null ? parentT.children.IndexOf(this) : Host.roots.IndexOf(go); }
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; }

		/// <summary>
		/// There is no pivot: the rect is always centred, which in Unity holds only for a pivot of
		/// (0.5, 0.5); a RectTransform under a parent that is not a RectTransform measures only its
		/// sizeDelta, whereas Unity sizes a screen-space Canvas to the screen.
		/// </summary>
		public Rect rect
		{
			get
			{
				Vector2 p = ParentSize();
				float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * p.x;
				float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * p.y;
				return new Rect(-w / 2f, -h / 2f, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 p = ParentSize();
			Vector2 d = sizeDelta;
			if (axis == Axis.Horizontal)
				d.x = size - (anchorMax.x - anchorMin.x) * p.x;
			else
				d.y = size - (anchorMax.y - anchorMin.y) * p.y;
			sizeDelta = d;
		}

		Vector2 ParentSize()
		{
			return parentT is RectTransform p ? p.rect.size : Vector2.zero;
		}
	}
}
