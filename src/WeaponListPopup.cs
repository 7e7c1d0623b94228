/*
 * A two-page popup: page 0 is the main view and page 1 the weapon grid. InitPopup creates icons
 * for weapon ids not yet built, fills optional damage texts, and opens the page given by
 * "WeaponPage". PopupDidShow enables scrolling and refreshes every icon's lock, level and frame,
 * and Close disables scrolling again. The back button and BackAction return from page 1 to page 0
 * only when the weapon page was reached by switching, not opened directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalviNor;
using CalviNor.UIAnimation;
using SampleClassLibrary;
using Evmevan;
using System.Linq;
using TMPro;

public class WeaponListPopup : HeroPopup {

    [SerializeField] RectTransform content;
    [SerializeField] ScrollRect scrollView;
    [SerializeField] UITweenFadeCrossAnimation[] pageAnimation;
    [SerializeField] GridLayoutGroup weaponIconGroup;
    [SerializeField] GameObject iconPrefab;
    [SerializeField] GameObject backButton; // 由主介面直接開啟該介面，無法回上層介面

    [SerializeField] TextMeshProUGUI damageDescText, damageModifierText;
    [SerializeField] Text collectionLevelText;

    public static int SelectedWeaponId = -1; // save the selected weapon id for weapon upgrade convenience.

    /// <summary>
    /// Static, so it is loaded from Resources once and shared by every instance.
    /// </summary>
    public static SpriteReference sprites;

    /// <summary>
    /// Records ids already built, so repeated calls add only the missing icons.
    /// </summary>
    protected List<int> iconList = new List<int>();
    bool initOnWeaponPage;

    /// <summary>
    /// Starts at 0, so the first SwitchPage(0) plays no fade and only sets the back button and
    /// sound.
    /// </summary>
    int pageIndex = 0;
    protected void OnEnable()
    {
        if(sprites == null)
        {
            sprites = Resources.Load<SpriteReference>("ImageDic/WeaponImages");
        }
    }

    protected override void InitPopup()
    {
        base.InitPopup();

        GenerateWeaponIcon();

        // A required key: a missing value unboxes null to bool and throws.
        initOnWeaponPage = (bool)parameters["WeaponPage"];

        // These three keys are optional, and a missing one leaves the previous text.
        if (parameters.ContainsKey("DamageDescription"))
            damageDescText.text = parameters["DamageDescription"].ToString();

        if (parameters.ContainsKey("DamageModifier"))
            damageModifierText.text = parameters["DamageModifier"].ToString();

        if (parameters.ContainsKey("CollectionLevel"))
            collectionLevelText.text = parameters["CollectionLevel"].ToString();

        // initOnWeaponPage is set first because SwitchPage reads it to hide the back button.
        if (initOnWeaponPage) // 直接開啟到武器介面
            SwitchPage(1);
        else
            SwitchPage(0);
    }

    public override void PopupDidShow()
    {
        base.PopupDidShow();

        scrollView.enabled = true;

        RefreshIcons();
    }

    public override void Close()
    {
        scrollView.enabled = false;
        initOnWeaponPage = false;
        base.Close();
    }

    protected void GenerateWeaponIcon()
    {
        // Weapon ids are read as 1..Count, so a Count of 12 reads ids 1 to 12, and any gap in
        // those keys throws.
        for (int i = 1; i < DataCenter.WeaponDataDic.Count + 1; i++)
        {
            WeaponData weapon = DataCenter.WeaponDataDic[i];

            if (!iconList.Contains(i))
            {
                GameObject g = Instantiate(iconPrefab, transform.position, transform.rotation);
                WeaponListIcon weaponListIcon = g.GetComponent<WeaponListIcon>();

                // worldPositionStays false places the icon in the grid's local space, and the
                // scale is then reset to one.
                g.transform.SetParent(weaponIconGroup.transform, false);
                g.transform.name = "Weapon" + i;
                weaponListIcon.Id = i;
                weaponListIcon.Type = "weapon";

                g.transform.localScale = Vector3.one;

                // The sprite name is the handler's weapon key followed by the weapon's icon name.
                weaponListIcon.SetIconImage(sprites.GetSpriteByName(WeaponListHandler.Instance.WeaponKey + weapon.Icon));
                weaponListIcon.SetLockImage(sprites.GetSpriteByName("icon_hero_lock"));

                weaponListIcon.SetLock();
                weaponListIcon.SetWeaponFrame();
                weaponListIcon.SetLevelText();

                iconList.Add(i);
            }
        }
    }

    void RefreshIcons()
    {
        WeaponListIcon[] icons = weaponIconGroup.gameObject.GetComponentsInChildren<WeaponListIcon>(true);
        foreach (WeaponListIcon i in icons)
        {
            i.SetLock();
            i.SetLevelText();
            i.SetWeaponFrame();
        }
    }

    public void Back() // 從武器強化介面返回主表面使用 
    {
        Title.text = Language.Get("txt_master");

        if (Id == -1)
        {
            Id = 1;
        }

        SwitchPage(0);
    }

    public void ShowWeaponList() // 以切換介面方式顯示，不重複生成武器表
    {
        SwitchPage(1);
        GenerateWeaponIcon();

        Title.text = Language.Get("txt_weapon_upgrades");

        damageDescText.text = string.Format(Language.Get("txt_weapon_full_sets"), GameSave.WeaponCollectionLevel);
        // A collection level of 2 gives 11f before formatting.
        damageModifierText.text = string.Format(Language.Get("txt_weapon_master_dps_x"), (1f + GameSave.WeaponCollectionLevel * 5f).ToPercentage());
        // Shows the next set level, one above the saved level.
        collectionLevelText.text = string.Format(Language.Get("txt_weapon_upgrade_set"), GameSave.WeaponCollectionLevel + 1);
    }

    void SwitchPage(int index)
    {
        // Asking for the current page skips the fades but still updates the back button and plays
        // the sound.
        if(index != pageIndex)
        {
            if(!pageAnimation[index].gameObject.activeSelf)
            {
                // The target page is activated before FadeIn so its animation can run.
                pageAnimation[index].gameObject.SetActive(true);
            }

            pageAnimation[index].FadeIn();
            pageAnimation[pageIndex].FadeOut();

            pageIndex = index;
        }

        if(pageIndex == 1 && !initOnWeaponPage)
        {
            backButton.SetActive(true);
        }
        else
        {
            backButton.SetActive(false);
        }

        // The click sound plays on every call, including from InitPopup.
        SoundManager.Instance.Play("UIButtonClick");
    }

    public override void BackAction()
    {
        // Back is used only when page 1 was reached by switching; otherwise the default back
        // behaviour runs.
        if (pageIndex != 0 && !initOnWeaponPage)
        {
            Back();
        }
        else
        {
            base.BackAction();
        }
    }
}
