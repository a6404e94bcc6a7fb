// Stand-in for the engine's UI (Image, Text, Button) and event-system interfaces: nothing is drawn,
// the host reads these values back, and a Button's click is wired by target and method name as a
// scene file wires it.

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		float fill = 1;

		// Kept within 0 to 1, as the engine keeps it.
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01 (value); } }
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public Component target;
		public string method;
		public object[] arguments = new object[0];

		// Does nothing on an inactive object, a disabled button or under a disabled canvas.
		public bool Click ()
		{
			if (!enabled || !gameObject.activeInHierarchy || Canvas.Hides (gameObject) || target == null)
				return false;
			Engine.Call (target, method, arguments);
			return true;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IDropHandler
	{
		void OnDrop (PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag (PointerEventData eventData);
	}
}
