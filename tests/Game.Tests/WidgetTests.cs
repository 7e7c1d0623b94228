/*
 * Tests small UI widgets: font pivot alignment, skill boxes, bingo number looks and platform
 * images. Fields are set through Set with name and value pairs. Bingo() wires a BingoNumber to
 * fresh images, a text and two ImageSetters. Their sprite arrays hs and ns hold two sprites and
 * two nulls, indexed by status.
 */
using System.Linq;
using CalviNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using N = BingoNumber.NumberBoardStatus;

public class WidgetTests : EngineTest
{
	Image hit, nonHit, star;
	Text num;
	Sprite[] hs = { Sp(), Sp(), null, null }, ns = { Sp(), Sp(), null, null };

	/// <summary>
	/// Sprite of w × h; PlatformImage uses 64 × 32 to check native size.
	/// </summary>
	static Sprite Sp(float w = 1, float h = 1) => Sprite.Create(null, new Rect(0, 0, w, h), Vector2.zero);

	BingoNumber Bingo()
	{
		hit = Spawn<Image>(); nonHit = Spawn<Image>(); star = Spawn<Image>(); num = Spawn<Text>();
		var b = Spawn<BingoNumber>(typeof(Animator));
		return Set(b, "animator", b.GetComponent<Animator>(), "hitImage", hit, "nonHitImage", nonHit, "star", star, "number", num,
			"hitImageSetter", Set(Spawn<ImageSetter>(), "image", hit, "statusSprites", hs),
			"nonHitImageSetter", Set(Spawn<ImageSetter>(), "image", nonHit, "statusSprites", ns));
	}

	[Fact]
	public void SpecialFontAlignment_PivotPlusFontOffset_NotPiled()
	{
		var loc = Spawn<Localization>();
		loc.currentFontPivotOffset = new Vector2(0, -0.1f);
		var rt = (RectTransform)Spawn<SpecialFontAlignment>(typeof(RectTransform)).transform;
		EngineHost.Frame();
		// The pivot is the centre plus the font offset: 0.5 − 0.1 gives 0.4.
		Assert.Equal("(0.50, 0.40)", rt.pivot.ToString());
		loc.currentFontPivotOffset = new Vector2(0.1f, 0);
		loc.UpdateLocalization();
		loc.UpdateLocalization();
		// Two updates still give (0.6, 0.5), so the offset is applied to the centre and does not
		// pile up.
		Assert.Equal("(0.60, 0.50)", rt.pivot.ToString());
	}

	[Fact]
	public void SkillSetter_SetsSlot_IgnoresPastEnd_RemainFillsRest()
	{
		Image[] box = { Spawn<Image>(), Spawn<Image>(), Spawn<Image>() };
		var k = Set(Spawn<SkillSetter>(), "skillBoxes", box);
		Sprite a = Sp(), off = Sp();
		k.SetSkill(0, a, new Color32(200, 0, 0, 255));
		k.SetSkill(3, a, Color.black);
		k.SetRemain(1, off, new Color32(9, 9, 9, 255));
		// Index 3 is past the three boxes and is ignored; SetRemain(1) fills boxes 1 and 2.
		Assert.Equal(new[] { a, off, off }, box.Select(x => x.sprite));
		Assert.Equal(new byte[] { 200, 9, 9 }, box.Select(x => ((Color32)x.color).r));
	}

	[Theory]
	[InlineData(N.Hit, true, 0, 220)]
	[InlineData(N.HitLine, true, 1, 251)]
	[InlineData(N.Normal, false, 0, 182)]
	[InlineData(N.White, false, 1, 182)]
	public void BingoNumber_Status_SetsLook_RepeatSkipped(N status, bool isHit, int sprite, int red)
	{
		var b = Bingo();
		b.SetNumberBoardStatus(status);
		Assert.Equal((isHit, !isHit), (hit.enabled, nonHit.enabled));
		// Hit statuses use the hit setter's sprites and the others the non-hit sprites, at the
		// given index.
		Assert.Same((isHit ? hs : ns)[sprite], (isHit ? hit : nonHit).sprite);
		Assert.Equal((red, red), (((Color32)num.color).r, ((Color32)star.color).r));
		hit.enabled = !isHit;
		// Setting the same status again leaves the manually changed image alone, so a repeat is
		// skipped.
		b.SetNumberBoardStatus(status);
		Assert.Equal(!isHit, hit.enabled);
	}

	[Fact]
	public void BingoNumber_MinusOneShowsStar_ZoomCrossFades()
	{
		var b = Bingo();
		b.SetNumber(7);
		Assert.Equal((true, false, "7"), (num.enabled, star.enabled, num.text));
		// -1 hides the number and shows the star.
		b.SetNumber(-1);
		Assert.Equal((false, true), (num.enabled, star.enabled));
		b.PlayZoomAnimation();
		Assert.True(b.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Zoom"));
	}

	[Theory]
	[InlineData(true, "(64.00, 32.00)")]
	[InlineData(false, "(100.00, 100.00)")]
	public void PlatformImage_AndroidSprite_OptionalNativeSize(bool native, string size)
	{
		var p = Spawn<PlatformImage>();
		var (img, android) = (p.GetComponent<Image>(), Sp(64, 32));
		Set(p, "source", img, "android", android, "setNativeSize", native);
		EngineHost.Frame();
		Assert.Same(android, img.sprite);
		// With native size the image takes the 64 × 32 sprite's size; without it the Image keeps
		// Unity's default 100 × 100.
		Assert.Equal(size, img.rectTransform.sizeDelta.ToString());
	}
}
