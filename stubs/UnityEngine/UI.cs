// Stand-in for the Unity engine's UI: what each element shows, and what a click or press runs.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		/// <summary>What the scene wires to a click, and to pointer down (true) and up (false).</summary>
		public System.Action onClick;
		public System.Action<bool> onPress;
	}

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1;
		float current;
		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}
}
