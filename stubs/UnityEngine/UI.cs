// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, the Canvas
// components): the components keep their state (text, sprite, fill, value) and buttons run their onClick
// listeners when the host presses them. Nothing is drawn. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { listeners.Add(a); }
		public void RemoveListener(UnityAction a) { listeners.Remove(a); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetListenerCount() { return listeners.Count; }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) Engine.Guard(() => a()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) { listeners.Add(a); }
		public void RemoveListener(UnityAction<T0> a) { listeners.Remove(a); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 v) { foreach (UnityAction<T0> a in listeners.ToArray()) Engine.Guard(() => a(v)); }
	}
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public float scaleFactor { get; set; } = 1f;
		public static void ForceUpdateCanvases() { }
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
	public class CanvasRenderer : Component { }
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 local) { local = rect.InverseTransformPoint(screenPoint); return true; }
		/// <summary>
		/// Every point counts as inside here, and the method above ignores the camera; Unity tests
		/// the rectangle and returns false outside it.
		/// </summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 p) { return true; }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { public bool IsActive() { return isActiveAndEnabled; } }
	public class BaseEventData { public GameObject selectedObject { get; set; } }
	public enum PointerButton { Left, Right, Middle }
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem es) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public bool dragging { get; set; }
		public int pointerId { get; set; }
		public PointerButton button { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerEnter { get; set; }
		public int clickCount { get; set; } = 1;
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData e); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData e); }

	public class EventSystem : UIBehaviour
	{
		static EventSystem _current;
		public static EventSystem current { get { return _current != null ? _current : (_current = FindObjectOfType<EventSystem>()); } set { _current = value; } }
		public int pixelDragThreshold { get; set; } = 10;
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
		/// <summary>
		/// Always false here; Unity reports whether the pointer is over a UI element.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int id) { return false; }
		void OnEnable() { _current = this; }
	}
	public class StandaloneInputModule : UIBehaviour { }
	public class EventTrigger : MonoBehaviour { }
	public class PhysicsRaycaster : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public Material material { get; set; }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public void SetAllDirty() { }
		public void SetNativeSize() { }
		/// <summary>
		/// The Graphic's colour alpha changes at once; Unity fades the CanvasRenderer's alpha over
		/// the duration and leaves color as it was.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
		public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = c; }
	}
	public class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public VerticalWrapMode verticalOverflow { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;
		// One line of characters at half the font size each: enough for code that measures text.
		public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
		/// <summary>
		/// Each line counts as fontSize times lineSpacing in height, so "a\nb" at size 14 gives 28.
		/// </summary>
		public float preferredHeight { get { return ((text ?? "").Split('\n').Length) * fontSize * lineSpacing; } }
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite { get; set; }
		/// <summary>
		/// Setting this replaces sprite itself, while Unity keeps overrideSprite as a separate
		/// value that leaves sprite as it was.
		/// </summary>
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		float _fill = 1f;
		public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
		public bool preserveAspect { get; set; }
	}
	public class RawImage : MaskableGraphic { public Texture texture { get; set; } public Rect uvRect { get; set; } }

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
		/// <summary>
		/// Selecting does not change EventSystem.currentSelectedGameObject here, unlike Unity.
		/// </summary>
		public void Select() { }
	}
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		/// <summary>What a tap does: runs onClick when the button can be pressed.</summary>
		public bool Press()
		{
			if (!IsInteractable()) return false;
			onClick.Invoke();
			return true;
		}
	}
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public ToggleGroup group { get; set; }
		bool _isOn;
		/// <summary>
		/// The group is ignored: switching one toggle on leaves the others in its group on, unlike
		/// Unity's ToggleGroup.
		/// </summary>
		public bool isOn { get { return _isOn; } set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
		public Graphic graphic { get; set; }
	}
	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff { get; set; } }
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		float _value;
		public float value { get { return _value; } set { float v = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) v = Mathf.Round(v); if (v == _value) return; _value = v; onValueChanged.Invoke(v); } }
		public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}
	public class Scrollbar : Selectable { public float value { get; set; } public float size { get; set; } }
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public virtual void OnBeginDrag(PointerEventData e) { velocity = Vector2.zero; }
		public virtual void OnDrag(PointerEventData e)
		{
			if (content == null) return;
			// Content moves by the raw drag delta, with no limits or elasticity, and listeners
			// receive its anchoredPosition where Unity passes normalizedPosition.
			Vector2 d = new Vector2(horizontal ? e.delta.x : 0, vertical ? e.delta.y : 0);
			content.anchoredPosition += d;
			onValueChanged.Invoke(content.anchoredPosition);
		}
		public virtual void OnEndDrag(PointerEventData e) { }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public bool inertia { get; set; } = true;
		public Vector2 velocity { get; set; }
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
		public Vector2 normalizedPosition { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public void StopMovement() { velocity = Vector2.zero; }
	}
	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		string _text = "";
		/// <summary>Typing sets the text; a change reaches onValueChanged, as in Unity.</summary>
		public string text { get { return _text; } set { if (_text == value) return; _text = value; onValueChanged.Invoke(value); } }
	}
	public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
	public class RectMask2D : UIBehaviour { }
	public class Shadow : UIBehaviour { public Color effectColor { get; set; } public Vector2 effectDistance { get; set; } }
	public class Outline : Shadow { }
	public class LayoutElement : UIBehaviour { public float preferredWidth { get; set; } public float preferredHeight { get; set; } public bool ignoreLayout { get; set; } }
	/// <summary>
	/// Layout components only hold their settings here; children are never arranged, as they would
	/// be in Unity.
	/// </summary>
	public class LayoutGroup : UIBehaviour { public RectOffset padding { get; set; } = new RectOffset(); public TextAnchor childAlignment { get; set; } }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } public bool childForceExpandWidth { get; set; } public bool childForceExpandHeight { get; set; } }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } public Vector2 spacing { get; set; } }
	public class ContentSizeFitter : UIBehaviour { }
	public class AspectRatioFitter : UIBehaviour { }
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution { get; set; } public float matchWidthOrHeight { get; set; } }
	public class GraphicRaycaster : UIBehaviour { }
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform r) { } public static void MarkLayoutForRebuild(RectTransform r) { } }
}

namespace UnityEngine
{
	public class RectOffset { public int left, right, top, bottom; }
}
