/*
 * Fills the detail page for the artifact whose id ArtifactListPopup.SelectedArtifactId holds, and
 * refreshes each time the object is enabled. An artifact at level above 0 shows its current level
 * and the effects computed for it. Otherwise the page shows a black icon, level 1 and the table's
 * initial values. If the id is -1 or not in the table, every field keeps whatever it showed
 * before.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Evmevan;

public class ArtifactListItemUpdate : MonoBehaviour
{
    [SerializeField]
    private Text artifactName;

    [SerializeField]
    private TextMeshProUGUI lv;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text mainEffect;

    [SerializeField]
    private Text sideEffect;

    [SerializeField]
    private Text story;

    void OnEnable()
    {
        UpdatePage();
    }

    public void UpdatePage()
    {
        if(ArtifactListPopup.SelectedArtifactId != -1 && DataCenter.ArtifactDataDic.TryGetValue(ArtifactListPopup.SelectedArtifactId, out ArtifactData data))
        {
            artifactName.text = Language.Get(data.Name, "Artifact");
            icon.sprite = ArtifactTableView.Sprites.GetSpriteByName(data.SpinIconName);
            // The spin icon is drawn at its sprite's own pixel size rather than the layout's size.
            icon.SetNativeSize();
            story.text = Language.Get(data.Story, "Artifact");
            int curLv = GameSave.GetArtifactLevel(data.Id);
            if(curLv > 0)
            {
            	icon.color = Color.white;
                ArtifactEffect currentEffect = DataCenter.Instance.ArtifactEffect.GetArtifactEffect(data.Id);
                lv.text = string.Format(Language.Get("txt_level", "Game") + ". <#1A89FF>{0}</color>", curLv);
    			// Percentage-format values are multiplied by 100 before rounding to 2 places, so a
    			// MainEffect of 0.1234 reads 12.34; any other format shows the raw value rounded.
    			mainEffect.text = String.Format(Language.Get(data.Description,"Artifact"), (currentEffect.MainEffect * (data.VariableFormat.Equals("Percentage") ? 100 : 1)).Round(2));
    			sideEffect.text = string.Format("+{0} {1}", Language.Get("txt_all_damage", "Game"), currentEffect.DamageEffect.ToPercentage());
            }
            else
            {
            	// The black tint shows the icon as a dark shape while the level is 0.
            	icon.color = Color.black;
                lv.text = string.Format(Language.Get("txt_level", "Game") + ". <#1A89FF>{0}</color>", 1);
    			mainEffect.text = String.Format(Language.Get(data.Description,"Artifact"), (data.InitValue * (data.VariableFormat.Equals("Percentage") ? 100 : 1)).Round(2));
    			sideEffect.text = string.Format("+{0} {1}", Language.Get("txt_all_damage", "Game"), data.SideEffectValue.ToPercentage());
            }
        }
    }
}
