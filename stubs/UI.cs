// Stand-in for the engine's UI (Image, Text, Button) and event-system interfaces: nothing is drawn,
// the host reads these values back, and a Button's click is wired by target and method name as a
// scene file wires it.

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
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

		// Does nothing on an inactive object or a disabled button.
		public bool Click ()
		{
			if (!enabled || !gameObject.activeInHierarchy || target == null)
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
