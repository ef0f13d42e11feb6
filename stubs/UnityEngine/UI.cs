// Stand-in for Unity's UI, plain and with the called members only. A copy of a Button made by
// Instantiate starts with no listeners; handlers wired in the editor are the host's to call.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;

		internal override Component Clone()
		{
			var clone = (Button)base.Clone();
			clone.onClick = new ButtonClickedEvent();
			return clone;
		}

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call) => calls += call;
		public void RemoveAllListeners() => calls = null;
		public void Invoke() => calls?.Invoke();
	}
}
