// Stand-in for Unity's EventSystems pointer interfaces; the host sends these events (see Engine).
namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IPointerClickHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IDragHandler { void OnDrag (PointerEventData eventData); }
}
