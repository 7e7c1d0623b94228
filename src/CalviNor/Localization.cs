using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// The scene's localization settings. Listeners of LocalizeUpdate redraw their texts when the
	/// language changes.
	/// </summary>
	public class Localization : MonoBehaviour {

		public static Localization instance;

		public static event MethodVoid LocalizeUpdate;

		/// <summary>
		/// How far the current font's glyphs sit off centre, as a fraction of the label's size.
		/// </summary>
		public Vector2 currentFontPivotOffset;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Tells every listener to redraw in the current language and font.
		/// </summary>
		public void UpdateLocalization()
		{
			if (LocalizeUpdate != null)
			{
				LocalizeUpdate();
			}
		}
	}
}
