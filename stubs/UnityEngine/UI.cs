// Stand-ins for Unity's UI (UnityEngine.UI, UnityEngine.Events): plain holders of what the screen
// shows. A tap is Button.Press, which does nothing while the button is disabled or not
// interactable.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}

	public enum TextAnchor { MiddleCenter }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		/// <summary> A copy whose listeners on copied objects call the copies (Instantiate). </summary>
		internal abstract UnityEventBase Copy(Func<Object, object> remap);

		internal static List<D> Rebind<D>(List<D> calls, Func<Object, object> remap) where D : Delegate =>
			calls.Select(d => d.Target is Object o && remap(o) != (object)o ? (D)Delegate.CreateDelegate(typeof(D), remap(o), d.Method) : d).ToList();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
		internal override UnityEventBase Copy(Func<Object, object> remap)
		{
			var e = (UnityEvent)MemberwiseClone();
			e.calls = Rebind(calls, remap);
			return e;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary> A tap: calls onClick when the button is active, enabled and interactable. </summary>
		public void Press()
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
			else Debug.Log(name + " can't be pressed");
		}
	}

	public class Slider : Behaviour
	{
		float v;
		public float minValue, maxValue = 1;
		/// <summary> Clamped to the slider's range. </summary>
		public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class GridLayoutGroup : Behaviour
	{
		public int constraintCount;
		public TextAnchor childAlignment;
	}
}
