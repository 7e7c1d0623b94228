using Evmevan;
using UnityEngine;
using UnityEngine.UI;

namespace CalviNor
{
	/// <summary>
	/// Shows the text of its key on the Text beside it, again whenever the language changes.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class Localize : MonoBehaviour {

		[SerializeField] protected string key;
		[SerializeField] protected string sheet = "Game";

		void OnEnable()
		{
			OnLocalize();
			Localization.LocalizeUpdate += OnLocalize;
		}

		void OnDisable()
		{
			Localization.LocalizeUpdate -= OnLocalize;
		}

		public void OnLocalize()
		{
			GetComponent<Text>().text = Language.Get(key, sheet);
		}
	}
}
