using UnityEngine;
using UnityEngine.Events;

namespace CalviNor
{
	/// <summary>
	/// One button of a popup: its text key and what it does. The alignment and offset place it in
	/// the popup's layout.
	/// </summary>
	public class ButtonFormat {

		public ButtonFormat(string buttonText, UnityAction buttonAction, SpriteAlignment alignment, bool highlight, Vector3 offset)
		{
			ButtonText = buttonText;
			ButtonAction = buttonAction;
			Alignment = alignment;
			Offset = offset;
		}

		public string ButtonText { get; private set; }

		public UnityAction ButtonAction { get; private set; }

		public SpriteAlignment Alignment { get; private set; }

		public Vector3 Offset { get; private set; }
	}
}
