// Stand-in for the Unity engine: UnityEngine.UI controls, UnityEngine.Events, UnityEngine.EventSystems.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public bool IsActive() { return isActiveAndEnabled; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : Behaviour
	{
		Image explicitImage;

		public bool interactable { get; set; } = true;

		public Image image
		{
			get { return explicitImage != null ? explicitImage : GetComponent<Image>(); }
			set { explicitImage = value; }
		}
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool on;
		ToggleGroup toggleGroup;

		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		// Turning on a toggle of a group turns the others off.
		public bool isOn
		{
			get { return on; }
			// Turning a toggle off here always succeeds, even when it is the only one on in a
			// group that allows no switch-off; Unity's Toggle, with an active group, keeps such a
			// toggle on, while this stub leaves that rule to Click.
			set
			{
				if (on == value)
					return;
				on = value;
				if (value && toggleGroup != null)
				{
					foreach (Toggle other in toggleGroup.toggles.ToArray())
					{
						if (other != this)
							other.isOn = false;
					}
				}
				onValueChanged.Invoke(value);
			}
		}

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				toggleGroup?.toggles.Remove(this);
				toggleGroup = value;
				toggleGroup?.toggles.Add(this);
			}
		}

		// A click flips the toggle, except the one that is on in a group that allows no switch-off.
		internal void Click()
		{
			// Unity ignores clicks on an inactive or non-interactable toggle, but this Click
			// checks neither.
			if (!on || toggleGroup == null || toggleGroup.allowSwitchOff)
				isOn = !on;
		}
	}

	public class ToggleGroup : Behaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class CanvasScaler : Behaviour
	{
		public float matchWidthOrHeight { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l.Equals(call)); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { if (call != null) listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.RemoveAll(l => l.Equals(call)); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
