using Evmevan;
using TMPro;
using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// Shows the text of its key, filled with its values, on the TextMesh Pro label beside it, again
	/// whenever the language changes.
	/// </summary>
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class TMProLocalize : MonoBehaviour {

		[SerializeField] protected string key;
		[SerializeField] protected string sheet = "Game";
		private object[] values = new object[0];

		public string Key
		{
			set { Set(value); }
		}

		void OnEnable()
		{
			OnLocalize();
			Localization.LocalizeUpdate += OnLocalize;
		}

		void OnDisable()
		{
			Localization.LocalizeUpdate -= OnLocalize;
		}

		public void Set(string key, params object[] values)
		{
			this.key = key;
			this.values = values;
			OnLocalize();
		}

		public void OnLocalize()
		{
			GetComponent<TextMeshProUGUI>().text = string.Format(Language.Get(key, sheet), values);
		}
	}
}
