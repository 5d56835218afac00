// Stands in for Unity's UI and event modules (UnityEngine.UI, UnityEngine.Events): plain
// components holding the values the game sets and reads. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> listeners = new List<Action>();
		/// <summary>
		/// Takes a plain Action in this stub, where Unity's AddListener takes a UnityAction
		/// delegate.
		/// </summary>
		public void AddListener(Action a) { listeners.Add(a); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
	}

	public class Image : Graphic { }

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Behaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		float current;
		public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
