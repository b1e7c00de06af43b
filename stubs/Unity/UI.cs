// Stand-in for Unity's UI (UnityEngine.UI): texts, images and buttons that hold their state; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite, overrideSprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			event Action listeners;
			public void AddListener(Action call) => listeners += call;
			public void RemoveAllListeners() => listeners = null;
			public void Invoke() => listeners?.Invoke();
		}
	}
}
