// Stand-in for Unity's UI (Text, Image, Toggle, cross-fades on the CanvasRenderer, RectTransform) and the EventSystem:
// only what src/ and the example host call. Nothing is drawn; the host's clicks do not press the pointer.
using UnityEngine.UI;

namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		public float alpha = 1;
		float from, to, duration, elapsed;
		bool realTime;

		public float GetAlpha() => alpha;

		internal void Fade(float target, float seconds, bool ignoreTimeScale)
		{
			from = alpha;
			to = target;
			duration = seconds;
			elapsed = 0;
			realTime = ignoreTimeScale;
			if (!Host.fades.Contains(this)) Host.fades.Add(this);
		}

		// linearly, ending exactly on the target
		internal bool Advance()
		{
			elapsed += realTime ? Host.frame : Time.deltaTime;
			alpha = elapsed >= duration ? to : from + (to - from) * elapsed / duration;
			return elapsed >= duration;
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : Behaviour
	{
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => GetComponent<CanvasRenderer>().Fade(alpha, duration, ignoreTimeScale);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void Awake() => current = this;

		public bool IsPointerOverGameObject() => false;
	}
}
