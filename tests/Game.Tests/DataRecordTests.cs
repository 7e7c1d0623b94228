using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class DataRecordTests
{
	static T Parse<T>(object fields) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(fields));

	[Theory]
	[InlineData(new[] { 1, 2, 3 }, 1, 2, 3, 255)]
	[InlineData(new[] { 1, 2, 3, 4 }, 1, 2, 3, 4)]
	[InlineData(new[] { 1, 2, 3, 4, 5 }, 255, 255, 255, 255)]
	[InlineData(null, 255, 255, 255, 255)]
	public void ColourArraysGiveOpaqueAlphaOrWhite(int[] list, byte r, byte g, byte b, byte a)
	{
		var want = new Color32(r, g, b, a);
		Assert.Equal(want, Parse<HeroData>(new { SkillColorArray = list }).SkillColor);
		Assert.Equal(want, Parse<ArtifactRarityData>(new { ColorArray = list }).RarityColor);
	}

	[Fact]
	public void GlobalPointVectorNeedsExactlyThreeFloats()
	{
		Assert.Equal(new Vector3(1, 2, 3), Parse<HeroData>(new { GlobalPointVector = new[] { 1, 2, 3 } }).GlobalEmitPoint);
		Assert.Equal(Vector3.zero, Parse<HeroData>(new { GlobalPointVector = new[] { 1, 2, 3, 4 } }).GlobalEmitPoint);
	}

	[Theory]
	[InlineData("TotalDPS", GameProperty.TotalDPS, GameProperty.TotalDPS)]
	[InlineData("goldamount", GameProperty.GoldAmount, GameProperty.GoldAmount)]
	[InlineData("Mana", GameProperty.RealTime, GameProperty.AllDamage)]
	public void AffectedTypesParseGamePropertyNames(string name, GameProperty want, GameProperty skinWant)
	{
		var row = new { AffectedType = name };
		Assert.Equal(want, Parse<ActiveSkillData>(row).AffectedProperty);
		Assert.Equal(want, Parse<PassiveSkillTypeData>(row).AffectedProperty);
		Assert.Equal(want, Parse<ArtifactData>(row).AffectedProperty);
		Assert.Equal(want, Parse<FairyEffectData>(row).AffectedProperty);
		Assert.Equal(skinWant, Parse<SkinEffectData>(new { Effect = name }).EffectType);
	}

	[Theory]
	[InlineData("starcoin", ShopCurrency.StarCoin, "premiumItem", "none")]
	[InlineData("Coins", ShopCurrency.Gem, "Bundle", "Gold")]
	[InlineData(null, ShopCurrency.Gem, null, null)]
	public void ShopAndDailyRewardNamesFallBackWhenUnknown(string currency, ShopCurrency want, string type, string daily)
	{
		var item = Parse<ShopItemData>(new { Currency = currency, Type = type });
		Assert.Equal(want, item.CurrencyType);
		Assert.Equal(IAPType.PremiumItem, item.IAPType);
		Assert.Equal(DailyRewardEffectType.None, Parse<DailyRewardData>(new { AffectedType = daily }).DailyRewardEffect);
	}
}
