/*
 * Picks the particle system's texture-sheet row for the current language each time the object is
 * enabled. The language-to-row table is built once from the inspector list, keyed by the string
 * form of each language code.
 */
using Evmevan;
using CalviNor;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static UnityEngine.ParticleSystem;

public class SheetTextureLocalize : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particleSystem;
	
	[SerializeField]
	private List<TextureSheetAnimationLocalize> languages;
	private Dictionary<string, int> languageList = new Dictionary<string, int>();

	private bool initialized = false;

	void OnEnable()
	{
		if(!initialized)
		{
			// ToDictionary throws if two entries share a code.
			languageList = languages
				.ToDictionary(o => o.code.ToString(), o => o.index);

			initialized = true;
		}
		
		Localize();
	}

	void Localize()
	{
		string key = Language.CurrentLanguage().ToString();

		// A language that is missing from the list falls back to row 0.
		int index = 0;
		if (languageList.ContainsKey(key))
		{
			index = languageList[key];
		}

		// The module is a handle onto the particle system, so setting rowIndex on this copy
		// changes the system itself.
		TextureSheetAnimationModule sheetAnimationModule = particleSystem.textureSheetAnimation;

		sheetAnimationModule.rowIndex = index;
	}

}

[System.Serializable]
public class TextureSheetAnimationLocalize
{
	public Evmevan.LanguageCode code;
	public int index;
}
