// Stand-in for Unity's UI module (UnityEngine.UI, UnityEngine.Events): Text, Image and Button.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		string _text = "";
		public string text { get { return _text; } set { _text = value ?? ""; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		/// <summary>
		/// Stored as given here; Unity clamps fillAmount to the range 0 to 1.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls = delegate { };
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls(); }
	}
}
