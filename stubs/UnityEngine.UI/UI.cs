// Stand-in for Unity's UI: texts, images, sliders, buttons and canvas groups. The host taps a
// button by invoking its onClick when it is active and IsInteractable().
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
	}

	public struct ColorBlock
	{
		public Color disabledColor;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public ColorBlock colors;

		/// <summary>
		/// False also under a CanvasGroup whose interactable or blocksRaycasts is off.
		/// </summary>
		public bool IsInteractable()
		{
			for (var t = transform; t != null; t = t.parent) {
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && !(g.interactable && g.blocksRaycasts)) return false;
			}
			return interactable;
		}
	}

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		float current;

		public float value {
			get { return current; }
			set { current = Math.Clamp(value, minValue, maxValue); }
		}
	}

	public class Button : Selectable
	{
		public readonly Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		event UnityAction listeners;

		public void AddListener(UnityAction call)
		{
			listeners += call;
		}

		public void Invoke()
		{
			listeners?.Invoke();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// As Application.LoadLevel: the scene is replaced at the end of the frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Application.LoadLevel(sceneName);
		}
	}
}
