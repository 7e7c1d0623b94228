using System.Collections.Generic;
using Evmevan;
using UnityEngine;
using UnityEngine.UI;

namespace CalviNor
{
	/// <summary>
	/// A message: its title and description keys through Language, its image when one is given,
	/// and a button for each ButtonFormat given, placed at its offset from the corner of the parent
	/// its alignment names. A click closes the popup and runs the button's action, if any.
	/// </summary>
	public class MessagePopup : SimplePopup {

		/// <summary>Each alignment's anchor on the button's parent, as a fraction of its size.</summary>
		private static readonly Dictionary<SpriteAlignment, Vector2> anchors = new Dictionary<SpriteAlignment, Vector2> {
			{ SpriteAlignment.BottomLeft, new Vector2(0, 0) },
			{ SpriteAlignment.BottomCenter, new Vector2(0.5f, 0) },
			{ SpriteAlignment.BottomRight, new Vector2(1, 0) }
		};

		[SerializeField] protected Text title, description, confirmText, dismissText;
		[SerializeField] protected Image image;
		[SerializeField] protected Button confirmButton, dismissButton;

		protected override void InitPopup()
		{
			base.InitPopup();

			title.text = Language.Get((string)parameters[PopupProperty.Title]);
			description.text = Language.Get((string)parameters[PopupProperty.Description]);
			image.gameObject.SetActive(parameters.ContainsKey(PopupProperty.Image));
			image.sprite = (Sprite)parameters[PopupProperty.Image];
			SetButton(confirmButton, confirmText, (ButtonFormat)parameters[PopupProperty.ConfirmButton]);
			SetButton(dismissButton, dismissText, (ButtonFormat)parameters[PopupProperty.DismissButton]);
		}

		private void SetButton(Button button, Text label, ButtonFormat format)
		{
			button.gameObject.SetActive(format != null);
			if (format == null)
			{
				return;
			}
			label.text = Language.Get(format.ButtonText);
			Rect area = ((RectTransform)button.transform.parent).rect;
			Vector2 anchor = anchors[format.Alignment];
			button.transform.localPosition = new Vector3(area.x + area.width * anchor.x, area.y + area.height * anchor.y) + format.Offset;

			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(Close);
			if (format.ButtonAction != null)
			{
				button.onClick.AddListener(format.ButtonAction);
			}
		}
	}
}
