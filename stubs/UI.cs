// Stand-in for Unity's UI, IMGUI and input: UI components keep what the scripts set; IMGUI records what
// OnGUI draws and answers the buttons and fields the host pressed or typed into; input is what the
// host holds down or touches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool mouseHeld;
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

		/// <summary>For the host: hold or release a key.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
				held.Add(key);
			else
				held.Remove(key);
		}

		/// <summary>For the host: the mouse position and whether its left button is held.</summary>
		public static void SetMouse(Vector3 position, bool pressed)
		{
			mousePosition = position;
			mouseHeld = pressed;
		}

		/// <summary>For the host: the touches of the next frame.</summary>
		public static void SetTouches(params Touch[] current) => touches = current;

		internal static void NextFrame()
		{
			down = new HashSet<KeyCode>(held.Except(before));
			before = new HashSet<KeyCode>(held);
		}

		internal static void Clear()
		{
			held.Clear();
			before.Clear();
			down.Clear();
			SetMouse(Vector3.zero, false);
			touches = new Touch[0];
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		static readonly List<string> drawing = new List<string>();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static string pressed;

		/// <summary>For the host: what the last OnGUI pass drew, "[label]" for buttons, "{text}" for fields.</summary>
		public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

		/// <summary>For the host: the button with this label returns true in the next pass.</summary>
		public static void Press(string label) => pressed = label;

		/// <summary>For the host: the text field now showing oldText returns newText in the next pass.</summary>
		public static void Type(string oldText, string newText) => typed[oldText] = newText;

		public static bool Button(Rect position, string text)
		{
			drawing.Add($"[{text}]");
			if (pressed != text)
				return false;
			pressed = null;
			return true;
		}

		public static string TextArea(Rect position, string text)
		{
			drawing.Add(text);
			return text;
		}

		public static void Label(Rect position, string text, GUIStyle style) => drawing.Add(text);

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (typed.Remove(text, out var entered))
				text = entered.Length > maxLength ? entered.Substring(0, maxLength) : entered;
			drawing.Add("{" + text + "}");
			return text;
		}

		internal static void BeginPass() => drawing.Clear();

		internal static void EndPass()
		{
			Drawn = drawing.ToList();
			pressed = null;
			typed.Clear();
		}

		internal static void Clear()
		{
			BeginPass();
			EndPass();
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() => listeners.ToList().ForEach(l => l());
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public Vector2 position { get; set; }

		/// <summary>For the host: a click on the object, as the event system sends it to its enabled scripts.</summary>
		public static void Click(GameObject target)
		{
			var data = new PointerEventData { position = target.transform.position };
			if (!target.activeInHierarchy)
				return;
			foreach (var h in target.GetComponents<IPointerDownHandler>().Where(h => ((Behaviour)h).enabled))
				Engine.Guard(() => h.OnPointerDown(data));
			foreach (var h in target.GetComponents<IPointerClickHandler>().Where(h => ((Behaviour)h).enabled))
				Engine.Guard(() => h.OnPointerClick(data));
		}

	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Slider : MonoBehaviour
	{
		float current;
		public float minValue, maxValue = 1;
		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(EventSystems.PointerEventData eventData) => onClick.Invoke();
	}
}
