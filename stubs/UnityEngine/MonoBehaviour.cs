// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke and the messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs scripts' coroutines and delayed calls through Host. Step drives a routine to its next
	/// yield, running a yielded IEnumerator inline by pushing it on the stack. Ready then holds the
	/// routine for at least one frame, and after that until an awaited Coroutine is done or a
	/// WaitForSeconds span of scaled time has passed. Messages finds parameterless methods by name,
	/// caching misses too, and reports their exceptions instead of throwing them.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.methodName == methodName).ToList())
				Host.Finish(c);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if ((object)routine != null && ReferenceEquals(routine.owner, this))
				Host.Finish(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.coroutines.Where(c => ReferenceEquals(c.owner, this)).ToList())
				Host.Finish(c);
		}

		public void Invoke(string methodName, float time)
		{
			if (Messages.Find(GetType(), methodName) == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Host.invokes.Add(new Host.PendingInvoke { owner = this, method = methodName, due = Host.scaledTime + time });
		}

		public void CancelInvoke()
		{
			foreach (Host.PendingInvoke p in Host.invokes.Where(p => ReferenceEquals(p.owner, this)))
				p.cancelled = true;
			Host.invokes.RemoveAll(p => p.cancelled);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int yieldFrame;
		internal Coroutine waitFor;
		internal bool timed;
		internal double waitStart;
		internal float waitSeconds;

		internal Coroutine() { }

		internal bool Ready()
		{
			if (Time.frameCount <= yieldFrame)
				return false;
			if ((object)waitFor != null)
				return waitFor.done;
			return !timed || Host.scaledTime - waitStart >= waitSeconds - Host.Epsilon;
		}

		// Runs the routine up to its next yield.
		internal void Step()
		{
			waitFor = null;
			timed = false;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Host.Finish(this);
					Host.Report(e);
					return;
				}
				if (done)
					return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
						Host.Finish(this);
					continue;
				}
				object y = top.Current;
				yieldFrame = Time.frameCount;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				if (y is Coroutine other)
				{
					if (other.done)
						continue;
					waitFor = other;
				}
				else if (y is WaitForSeconds w)
				{
					timed = true;
					waitStart = Host.scaledTime;
					waitSeconds = w.seconds;
				}
				return;
			}
		}
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		// A parameterless instance method of any access level, declared on the class or a base class.
		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(Component c, string name) { return c is MonoBehaviour && Find(c.GetType(), name) != null; }

		// Calls the message if the class has it; exceptions are reported, not thrown.
		internal static object Send(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Host.Report(e.InnerException ?? e);
				return null;
			}
		}
	}
}
