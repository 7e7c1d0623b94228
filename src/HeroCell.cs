/*
 * Shows one hero in the heroes table and runs its action buttons. UpdateInformations loads the
 * hero for the row and fills name, icon, frame, level, damage and skills.
 * UpdateProgressiveInformations then picks the main button's action (upgrade, skill unlock, evolve
 * or revive), its price and its status. The click handlers carry out that action through
 * ActionController and refresh both parts. While the hero is dead the cell listens to its dead
 * timer for a countdown, and after an upgrade tap opening the hero detail popup is blocked for
 * about a second.
 */
using System.Collections;
using Evmevan;
using CalviNor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroCell : GameTableViewCell
{
	[SerializeField] private Image icon;
	[SerializeField] private Text name;
	[SerializeField] private Text level;
	[SerializeField] private GameObject levelSet;
	[SerializeField] private Text description;
	[SerializeField] private GameObject dpsSet;
	[SerializeField] private TextMeshProUGUI price;
	[SerializeField] private HeroUpgradeButton levelupButton;
	[SerializeField] private ImageSetter levelupButtonImage;
	[SerializeField] private TextMeshProUGUI buttonDescription;
	[SerializeField] private SkillSetter skillSetter;
	[SerializeField] private GameObject[] dieBlock;
	[SerializeField] private GameObject[] lockObjects;
	[SerializeField] private NoticeIcon notice;
	[SerializeField] private TextMeshProUGUI countDownText;
	[SerializeField] private Image frame;


	/// <summary>
	/// Hero for this row, loaded in UpdateInformations and read by the other methods.
	/// </summary>
	private Hero data;
	/// <summary>
	/// Result of levelupButton.UpdateActiveButton; OnSecondClick and OnThirdClick do nothing when
	/// it is 0.
	/// </summary>
	private int activeButton;
	/// <summary>
	/// Levels left to the maximum; it caps every upgrade and, at zero or below, turns the button
	/// into evolve.
	/// </summary>
	private int upgradableLevel;
	/// <summary>
	/// How many skills the current level allows; while fewer are owned, the button offers the next
	/// skill.
	/// </summary>
	private int availableSkillForUnlock;
	/// <summary>
	/// Whether CountDown and Completed are attached to the hero's dead timer, so they are added and
	/// removed once.
	/// </summary>
	private bool isAddedListener;
	private ButtonAction executeActionType;
	//----------------------------------------------------------
	#region PrivateMethods
	//--------------------------------- 

	public override void UpdateInformations()
	{
		// A reused cell drops its last hero's countdown before it takes the row's hero.
		RemoveDeadListener();
		// Premium shop cells occupy the first rows, so with two of them row 2 shows hero order 0.
		data = DataCenter.Instance.GetHeroByOrder(RowNumber - HeroesTableView.CustomCellCount);

		int lv = data.Level;
		levelupButton.id = data.Id;
		heroId = data.Id;

		name.text = Language.Get(data.Data.Name, "Master");
		// Levels above 0, or exactly -2, use the unlocked icon; other levels use the locked one.
		icon.sprite = (lv > 0 || lv == -2) ? HeroesTableView.Sprites.GetSpriteByName(data.Data.Icon) : HeroesTableView.Sprites.GetSpriteByName(data.Data.LockedIcon);

		int evolveLv = GameSave.GetHeroEvolveCount(data.Id);
		// Thresholds are scanned from the last entry down, so the highest one reached picks the
		// frame; if none is reached the frame keeps its sprite.
		for (int i = GameSetting.EvolveLevel.Length - 1; i >= 0; i--)
		{
			if(evolveLv >= GameSetting.EvolveLevel[i])
			{
				frame.sprite = HeroesTableView.Sprites.GetSpriteByName(GameSetting.EvolveLevelFrame[i]);
				break;
			}
		}

		if (data.IsAvaliable)
		{
			levelSet.SetActive(true);
			dpsSet.SetActive(true);
			// Any negative level shows the max label.
			level.text = (lv >= 0) ? lv.ToString() : Language.Get("txt_max", "Game");
			// The shown damage leaves out the store's permanent damage multiplier.
			var dps = data.Damage / GameSave.StoreDPSPermanentMultiplier;
			description.text = (dps).ToDecimalDisplay();
		}
		else
		{
			levelSet.SetActive(false);
			dpsSet.SetActive(false);
		}

		for (var i = 0; i < data.OwnedSkill.Count; i++)
		{
			string skillIconName = DataCenter.PassiveSkillTypeDataDic[data.OwnedSkill[i]].Icon;
			skillSetter.SetSkill(i, HeroesTableView.Sprites.GetSpriteByName(skillIconName), data.Data.SkillColor);
		}

		// Slots after the owned skills show the lock icon.
		skillSetter.SetRemain(data.OwnedSkill.Count, HeroesTableView.LockSkillSprite, Color.white);

		skillSetter.gameObject.SetActive(data.Id <= 20);

		availableSkillForUnlock = GameSetting.GetSkillUnlockedCount(lv);
		upgradableLevel = data.MaxLevel - data.Level;
		levelupButton.MaxUpgradeLevel = upgradableLevel;

		// The countdown is wired only for an available hero that is dead, and dropped once the
		// hero is alive again.
		if (data.IsAvaliable && !data.IsAlive && !isAddedListener)
		{
			AddDeadListener();
		}
		else if(data.IsAlive && isAddedListener)
		{
			RemoveDeadListener();
		}
	}

	/// <summary>
	/// Shows the damage of the last available premium hero; the cell keeps its own hero.
	/// </summary>
	public void UpdatePremiumInformations()
	{
		for (int id = 21; id < GameSetting.MaxHeroCount; id++)
		{
			Hero hero = DataCenter.Instance.HeroDic[id];
			if (hero.IsAvaliable)
			{
				description.text = (hero.Damage).ToDecimalDisplay();
			}
		}
	}

	private void OnDisable()
	{
		RemoveDeadListener();
		// Restored here so the detail popup can open again after re-enable, even if
		// TemporarilyDisableDetail did not finish.
		isShowDetail = true;
	}

	private void AddDeadListener()
	{
		if (isAddedListener)
			return;
		Debug.Log("add");
		data.HeroAnimation.DeadTimer.OnCounting += CountDown;
		data.HeroAnimation.DeadTimer.OnTimeIsUp += Completed;
		isAddedListener = true;
	}

	private void RemoveDeadListener()
	{
		if (!isAddedListener)
			return;

		Debug.Log("remove");
		// The flag is cleared even when the hero no longer has an animation to detach from.
		if (data.HeroAnimation != null)
		{
			data.HeroAnimation.DeadTimer.OnCounting -= CountDown;
			data.HeroAnimation.DeadTimer.OnTimeIsUp -= Completed;
		}
		isAddedListener = false;
	}
	//--------------------------------- 
	#endregion
	//----------------------------------------------------------
	#region PubMethods
	//--------------------------------- 
	public override void UpdateProgressiveInformations()
	{
		// Cleared on each refresh; only the skill-unlock branch sets it, for OnFirstClick.
		unlockSkillId = -1;
		if (data.IsAvaliable)
		{
			if (data.IsAlive)
			{
				levelupButtonImage.NormalSprite = HeroesTableView.Sprites.GetSpriteByName("btn_hero");
				double cost;
				// Skill unlock wins over evolve and upgrade; with two skills owned it offers
				// Skills[2].
				if (data.OwnedSkill.Count < availableSkillForUnlock)
				{
					unlockSkillId = data.Data.Skills[data.OwnedSkill.Count];
					DataCenter.Instance.CheckPassiveSkillPrice(heroId, unlockSkillId, out cost);
					levelupButtonImage.NormalSprite = HeroesTableView.Sprites.GetSpriteByName("btn_hero_unlock_skill");
					buttonDescription.text = Language.Get("txt_unlock_skill", "Game");
					executeActionType = ButtonAction.Skill;
					levelupButton.AllowMultipleButton = false;
				}
				else if (upgradableLevel <= 0)
				{
					buttonDescription.text = Language.Get("txt_master_evolve", "Master");
					cost = data.EvolveCost;
					executeActionType = ButtonAction.Evolve;
					levelupButtonImage.NormalSprite = HeroesTableView.Sprites.GetSpriteByName("btn_hero_unlock_skill");
					levelupButton.AllowMultipleButton = false;
				}
				else
				{
					buttonDescription.text = string.Format(Language.Get("txt_level_up_dps", "Game"), (data.DamageIncrease).ToDecimalDisplay());
					cost = data.BaseUpgradePrice;
					executeActionType = ButtonAction.Upgrade;
					levelupButton.AllowMultipleButton = true;
				}
				price.text = "<sprite=0> " + cost.ToDecimalDisplay();

				bool isEnough = DataCenter.Instance.MainCurrency >= cost;
				levelupButtonImage.SetStatus(isEnough ? ButtonStatus.Normal : ButtonStatus.Limited);
				// Refreshed when at max level or when the currency falls short of the cost.
				if (upgradableLevel <= 0 || !isEnough)
					levelupButton.Refresh();
            }
            else
			{
				levelupButtonImage.NormalSprite = HeroesTableView.Sprites.GetSpriteByName("btn_die");
				// A dead hero's button revives it, priced by CheckReviveCost and shown with the
				// second sprite.
				levelupButtonImage.SetStatus(DataCenter.Instance.CheckReviveCost(data.Id, out long revivePrice) ? ButtonStatus.Normal : ButtonStatus.Limited);

                levelupButton.AllowMultipleButton = false;
                price.text = "<sprite=1> " + revivePrice;
				executeActionType = ButtonAction.Recover;
				buttonDescription.text = Language.Get("txt_recover", "Game");
			}
			dieBlock.SetActive(!data.IsAlive);
			lockObjects.SetActive(false);
			notice.SetStatus(false);
		}
		else
		{
			levelupButtonImage.NormalSprite = HeroesTableView.Sprites.GetSpriteByName("btn_hero");
			// A locked hero counts as affordable only if its id is 20 or lower.
			bool isEnough = DataCenter.Instance.MainCurrency >= data.BaseUpgradePrice && data.Id <= 20;
			levelupButtonImage.SetStatus(isEnough ? ButtonStatus.Normal : ButtonStatus.Limited);
			levelupButton.AllowMultipleButton = false;
			// The price is shown for heroes up to one past the highest owned, or when affordable;
			// with highest hero 4, ids up to 5 show it and later ones show ???.
			if (data.Id <= GameSave.HighestHero + 1 || isEnough)
			{
				price.text = "<sprite=0> " + (data.BaseUpgradePrice).ToDecimalDisplay();
				buttonDescription.text = string.Format(Language.Get("txt_unlock_dps", "Game"), (data.DamageIncrease).ToDecimalDisplay());
			}
			else
			{
				price.text = "???";
				buttonDescription.text = string.Format(Language.Get("txt_unlock_dps", "Game"), "???");
			}
			executeActionType = ButtonAction.Upgrade;
			dieBlock.SetActive(false);
			lockObjects.SetActive(true);
			notice.SetStatus(isEnough);
		}

		// Read after AllowMultipleButton is set above.
		activeButton = levelupButton.UpdateActiveButton();

		// Heroes above id 20 override everything set above: the button is deactivated and its
		// click listeners removed.
		if(data.Id > 20)
        {
			levelupButtonImage.NormalSprite = HeroesTableView.Sprites.GetSpriteByName("btn_hero");
			levelupButtonImage.SetStatus(ButtonStatus.Deactive);
			levelupButton.AllowMultipleButton = false;
			levelupButton.MainButton.interactable = false;
			levelupButton.MainButton.onClick.RemoveAllListeners();
			buttonDescription.text = Language.Get("txt_max", "Game");
			price.text = string.Empty;
			dieBlock.SetActive(false);
			lockObjects.SetActive(!data.IsAvaliable);
			notice.SetStatus(false);
		}
	}

	private void CountDown(float remain, float total)
	{
		// Remaining seconds are rounded to a whole number before formatting.
		countDownText.text = string.Format(Language.Get("txt_time_return"), "<color=#1A89FFFF>" + (Mathf.RoundToInt(remain)).ToTimeFormat() + "</color>");
	}

	/// <summary>
	/// The timer has ended, so the countdown listeners are detached; timerId is not used.
	/// </summary>
	private void Completed(int timerId)
	{
		RemoveDeadListener();
	}

	public enum ButtonAction
	{
		Upgrade, Skill, Evolve, Recover
	}

	public void OnFirstClick()
	{
		// Clicks on heroes above id 20 do nothing.
		if (data.Id <= 20)
		{
			switch (executeActionType)
			{
				case ButtonAction.Upgrade:
					UpgradeHero(1, 1);
					// Upgrade returns early because UpgradeHero refreshes the cell itself on
					// success; the other actions refresh whether or not they succeed.
					return;
				case ButtonAction.Skill:
					if (SceneInstance<ActionController>.Instance.PurchasePassiveSkill(heroId, unlockSkillId, data.OwnedSkill.Count))
                    {
						icon.transform.SetGlowFrame();
					}
					break;
				case ButtonAction.Evolve:
					if (SceneInstance<ActionController>.Instance.EvolveHero(heroId))
					{
                        icon.transform.SetGlowFrame();
                    }
					break;
				case ButtonAction.Recover:
					if (SceneInstance<ActionController>.Instance.ReviveHero(heroId, 0))
					{
                        icon.transform.SetGlowFrame();
                    }
					break;
			}
			UpdateInformations();
			UpdateProgressiveInformations();
		}
	}

	public void OnSecondClick()
	{
		if (activeButton != 0)
		{
			// The second button upgrades 10 levels when UpdateActiveButton returned 2 or more,
			// otherwise by the count from CheckHeroUpgradableLevel.
			if (activeButton >= 2)
			{
				UpgradeHero(10, 2);
			}
			else
			{
				UpgradeHero(DataCenter.Instance.CheckHeroUpgradableLevel(heroId), 2);
			}
		}
	}

	public void OnThirdClick()
	{
		if (activeButton != 0)
		{
			// Same rule for the third button, with 100 levels and a threshold of 3.
			if (activeButton >= 3)
			{
				UpgradeHero(100, 3);
			}
			else
			{
				UpgradeHero(DataCenter.Instance.CheckHeroUpgradableLevel(heroId), 3);
			}
		}
	}

	/// <summary>
	/// 將選擇的英雄升級
	/// </summary>
	private void UpgradeHero(int amount, int buttonId)
	{
		if (heroId != -1)
		{
			// Read before the purchase so the effect below matches the hero's state before it.
			var purchaseFirstTime = !data.IsAvaliable;
			// The amount is capped by the levels left: 10 requested with 7 left upgrades 7.
			if (SceneInstance<ActionController>.Instance.UpgradeHero(heroId, Mathf.Min(upgradableLevel, amount)))
			{
                if (purchaseFirstTime)
                {
                    SceneInstance<MainUIController>.Instance.HeroPurchasedEffect(data.Id, icon.transform.position);
                }
                else if (data.Id <= 20)
                {
                    SceneInstance<MainUIController>.Instance.UpgradeEffect(data.Id);
                }

				icon.transform.SetGlowFrame();
                UpdateInformations();
				UpdateProgressiveInformations();
			}
		}

        // Each tap, successful or not, resets the block to one second; only a tap made while the
        // popup is allowed starts the countdown, and later taps just extend it.
        disableTime = 1f;

        if (isShowDetail)
        {
            isShowDetail = false;
            temporarilyDisableFunction = TemporarilyDisableDetail();
            StartCoroutine(temporarilyDisableFunction);
        }
    }

    /// <summary>
    /// Seconds left before the detail popup can open again.
    /// </summary>
    private float disableTime;
    /// <summary>
    /// False while an upgrade tap blocks the detail popup.
    /// </summary>
    private bool isShowDetail = true;
    private IEnumerator temporarilyDisableFunction;
    private int unlockSkillId = -1;
    private int heroId = -1;

    private IEnumerator TemporarilyDisableDetail() {
        // Counts down in 0.2 s steps, so 1 s takes about five waits.
        while (disableTime > 0) {
            yield return new WaitForSeconds(0.2f);
            disableTime -= 0.2f;
        }

        isShowDetail = true;
    }

    public void ShowHeroDetail()
    {
        if (isShowDetail)
        {
            // HeroPassiveSkillTableView reads this id to pick its row count.
            HeroPassiveSkillTableView.SelectedHeroId = heroId;

            var dps = data.Damage / GameSave.StoreDPSPermanentMultiplier;
            var weaponBonusDPS = data.Damage - dps;
            string weaponBonusDPSString = weaponBonusDPS > 0 ? " (+ " + (weaponBonusDPS).ToDecimalDisplay() + " )" : string.Empty;
            weaponBonusDPSString = string.Empty;

            var dataSet = new Hashtable();
            dataSet["title"] = Language.Get("txt_master");
            dataSet["name"] = Language.Get(data.Data.Name);
            dataSet["lv"] = string.Format(Language.Get("txt_level") + ". <#1A89FF>{0}</color>", data.Level >= 0 ? data.Level.ToString() : Language.Get("txt_max", "Game"));
            dataSet["dps"] = string.Format(Language.Get("txt_dps_colon") + ". <#E53127>{0}</color>", (dps).ToDecimalDisplay() + weaponBonusDPSString);
            dataSet["description"] = Language.Get(data.Data.Description);
            dataSet["id"] = heroId;
            dataSet["prefab"] = data.Data.PrefabName;
            // Same unlocked rule as the row icon.
            dataSet["isUnlocked"] = data.Level > 0 || data.Level == -2;
            dataSet["icon"] = data.Data.DetailIcon;
            dataSet["WeaponPage"] = false;
            dataSet["weaponDesc"] = string.Format(Language.Get("txt_weapon_level"), GameSave.GetWeaponLevel(heroId), GameSave.GetWeaponModifier(heroId).ToPercentage());

            dataSet[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.HeroDetailPopup);
            SceneInstance<PopupManager>.Instance.AddPopupToQueueAndShow(dataSet);
        }
        else
        {
            // A tap while blocked cancels the countdown and unblocks without opening the popup.
            if (temporarilyDisableFunction != null)
            {
                StopCoroutine(temporarilyDisableFunction);
            }
            isShowDetail = true;
        }
    }
    //-------------------------------- -
    #endregion
    //----------------------------------------------------------
}
