/*
 * Drives the game's animation and UI-effect components on the EngineHost frame clock and checks
 * where they end up: positions, scales, colours, active flags and how often callbacks fire. Each
 * test builds its objects, steps time with Frame or Advance, and asserts at chosen moments, so
 * every expected number depends on the step sizes used. Make, Dissolve and Scroll build
 * preconfigured components, and Near compares vectors to within 0.001.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;
using P = PointToPointAnimator.PathType;

public class AnimationTests : EngineTest
{
	static readonly Color32 A = new Color32(0, 0, 0, 255), B = new Color32(200, 100, 40, 0);

	/// <summary>
	/// Unity defers Awake and OnEnable while an object is inactive, so the name/value pairs in f
	/// are set before the component first runs; reactivating then starts it with those values.
	/// </summary>
	static T Make<T>(GameObject go, params object[] f) where T : Component
	{
		go.SetActive(false);
		var c = Set(go.AddComponent<T>(), f);
		go.SetActive(true);
		return c;
	}

	static void Near(Vector3 e, Vector3 a) => Assert.True(Vector3.Distance(e, a) < 1e-3f, e + " vs " + a);

	/// <summary>
	/// At half time a straight line or the random curve is expected at y = 3 × 0.5 = 1.5, and the
	/// gravity path at 0.75, a quarter of the rise. The 0.6 s frame overshoots the 1 s duration,
	/// and the next frame checks that the end holds and the callback does not repeat.
	/// </summary>
	[Theory]
	[InlineData(P.StraightLine, 1.5f)]
	[InlineData(P.Gravity, 0.75f)]
	[InlineData(P.RandomCurve, 1.5f)]
	public void PathReachesEndAndCallsBackOnce(P path, float midY)
	{
		var a = Spawn<PointToPointAnimator>();
		int calls = 0;
		a.SetCallback(() => calls++);
		a.Play(Vector3.zero, new Vector3(2, 3, 0), 1f, path);
		Frame(0.5f);
		Assert.Equal(midY, a.transform.position.y, 3);
		Assert.Equal(0, calls);
		Frame(0.6f);
		Frame(0.5f);
		Near(new Vector3(2, 3, 0), a.transform.position);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void PlayWithoutSetupOnlyLogs()
	{
		var a = Spawn<PointToPointAnimator>();
		a.transform.position = Vector3.one;
		// With no start, end or duration given, Play is expected only to log "Required Init
		// Animator" and leave the object where it was.
		a.Play();
		Frame();
		Assert.Contains("Required Init Animator", Logs);
		Near(Vector3.one, a.transform.position);
	}

	[Fact]
	public void ScalingGoesFromSizeToOneAfterPlay()
	{
		var s = Spawn<ScalingAnimator>();
		s.transform.localScale = Vector3.one * 3;
		// Before Play the scale stays at 3. After Play it is expected at 1.05 at 0.2 s and exactly
		// 1 by 0.5 s.
		Frame(0.2f);
		Near(Vector3.one * 3, s.transform.localScale);
		s.Play();
		Frame(0.2f);
		Near(Vector3.one * 1.05f, s.transform.localScale);
		Frame(0.3f);
		Near(Vector3.one, s.transform.localScale);
	}

	[Fact]
	public void CircleOrbitsCenterAndRestartsOnEnable()
	{
		var c = Spawn<CircleAnimator>();
		c.centerPoint = new Vector3(1, 0, 0);
		// Each pass checks the point reached a quarter turn (π/2 s) after enabling. Disabling and
		// re-enabling must restart the orbit, or the second pass would be measured π s in.
		for (int i = 0; i < 2; i++)
		{
			Frame(Mathf.PI / 2);
			Near(new Vector3(1, 0.7f, -0.6f), c.transform.localPosition);
			c.gameObject.SetActive(false);
			c.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Builds a 1 s dissolve from opaque black A to B that updates every 0.25 s along a curve
	/// rising from 0 to 0.8 and tints img.
	/// </summary>
	static ImageDissolve Dissolve(out Image img)
	{
		var go = new GameObject("d");
		img = go.AddComponent<Image>();
		return Make<ImageDissolve>(go, "time", 1f, "updatePeriod", 0.25f, "from", A, "to", B,
			"speedCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.8f)), "imageRenderer", img);
	}

	[Fact]
	public void DissolveStepsAlongCurveCallsBackOnceAndSwaps()
	{
		var d = Dissolve(out var img);
		int calls = 0;
		d.callback = () => calls++;
		d.Play();
		Advance(0.5f, 0.25f);
		// (25, 12, 5, 223) is A lerped toward B by 0.125: 200 × 0.125 = 25 and 255 − 255 × 0.125 ≈
		// 223. With flat keyframe tangents, 0.125 is the curve's value at 0.25 s (0.8 × 0.15625).
		// It is not the value at 0.5 s, which would be 0.4.
		Assert.Equal(new Color32(25, 12, 5, 223), (Color32)img.color);
		Advance(1, 0.25f);
		Assert.Equal(B, (Color32)img.color);
		// The callback is cleared after its one call, so the later plays add nothing to calls.
		Assert.Null(d.callback);
		// After SwapColor the plays end at A, B and A in turn.
		d.SwapColor();
		d.Play();
		Advance(1.5f, 0.25f);
		Assert.Equal(A, (Color32)img.color);
		d.Play();
		Advance(1.5f, 0.25f);
		Assert.Equal(B, (Color32)img.color);
		d.Play();
		Advance(1.5f, 0.25f);
		Assert.Equal(A, (Color32)img.color);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void DissolveInactiveSnapsToEndAndIgnoresPlay()
	{
		var d = Dissolve(out var img);
		d.Play();
		Advance(0.25f, 0.25f);
		// Deactivating in mid-dissolve is expected to jump straight to the end colour B.
		d.gameObject.SetActive(false);
		Assert.Equal(B, (Color32)img.color);
		// Play on an inactive object is expected to do nothing and log nothing. After
		// reactivation, a fresh Play starts again from A.
		d.Play();
		Assert.Empty(Logs);
		d.gameObject.SetActive(true);
		d.Play();
		Advance(0.5f, 0.25f);
		Assert.Equal(new Color32(25, 12, 5, 223), (Color32)img.color);
	}

	[Fact]
	public void DissolveIgnoresPlayWhilePlaying()
	{
		var d = Dissolve(out var img);
		d.SwapColor();
		d.Play();
		// The second Play arrives while the first is running. The colour still ends at A, the
		// swapped target.
		d.Play();
		Advance(2, 0.25f);
		Assert.Equal(A, (Color32)img.color);
	}

	[Fact]
	public void ShakerShakesByLevelThenReturnsToFirstOrigin()
	{
		var s = Spawn<Shaker>();
		var o = new Vector3(1, 2, 0);
		s.transform.position = o;
		s.Shake(Shaker.IntensityLevel.High);
		Advance(10 / 60f);
		// Ten frames into a High shake the object must have moved, but by less than 0.3.
		Assert.InRange(Vector3.Distance(o, s.transform.position), 1e-4f, 0.3f);
		Advance(0.5f);
		Near(o, s.transform.position);
		// The object is moved before a second, Low shake. The shake is expected to return it to
		// the first origin o, not to (5, 5, 5).
		s.transform.position = Vector3.one * 5;
		s.Shake(Shaker.IntensityLevel.Low);
		Advance(2 / 60f);
		Near(o, s.transform.position);
	}

	[Fact]
	public void ZoomFadePlaysSwapsOnlyGivenSpriteAndEnds()
	{
		var go = new GameObject("z");
		var img = go.AddComponent<Image>();
		var anim = go.AddComponent<Animator>();
		// "targeImage" is the field name as the component spells it.
		var z = Make<ZoomFadeTransition>(go, "targeImage", img, "transitionAnimator", anim);
		var old = img.sprite = Sprite.Create(null, default, default);
		var s = Sprite.Create(null, default, default);
		z.PlayTransition(null);
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("ZoomFade"));
		// After PlayTransition(null), ImageChange keeps the current sprite. A sprite passed to
		// PlayTransition only appears when ImageChange runs.
		z.ImageChange();
		Assert.Same(old, img.sprite);
		z.PlayTransition(s);
		Assert.Same(old, img.sprite);
		z.ImageChange();
		Assert.Same(s, img.sprite);
		z.End();
		Assert.False(anim.enabled);
		// End disables the animator, and the next PlayTransition must enable it again.
		z.PlayTransition(s);
		Assert.True(anim.enabled);
	}

	[Fact]
	public void LongDistanceFliesExplodesWithIndexAndEnds()
	{
		var emit = new GameObject("e").transform;
		emit.position = new Vector3(-3, 0, 0);
		GameObject path = new GameObject("p"), boom = new GameObject("b");
		var hits = new List<int>();
		// 4 is the index passed to the hit callback, and 0.5 s the flight time. The path and
		// explosion objects start inactive.
		var fx = new LongDistanceEffect(4, emit, path, boom, 0.5f, hits.Add);
		Assert.False(path.activeSelf || boom.activeSelf);
		fx.Attack();
		Assert.True(fx.IsPlaying && path.activeSelf);
		Near(emit.position, path.transform.position);
		Frame(0.25f);
		Assert.True(Vector3.Distance(emit.position, path.transform.position) > 0.5f);
		Assert.False(boom.activeSelf);
		Frame(0.25f);
		// The hit fires once at 0.5 s. The explosion is placed where the path object stopped, and
		// the path object is hidden.
		Assert.Equal(new[] { 4 }, hits);
		Assert.True(boom.activeSelf && !path.activeSelf);
		Near(path.transform.position, boom.transform.position);
		// The effect still reports playing 2.25 s after Attack and has stopped by 2.5 s.
		Advance(1.75f, 0.25f);
		Assert.True(fx.IsPlaying);
		Frame(0.25f);
		Assert.False(fx.IsPlaying);
	}

	[Fact]
	public void LongDistanceExchangeDestroysOldAndFliesNew()
	{
		var emit = new GameObject("e").transform;
		GameObject p1 = new GameObject("p"), b1 = new GameObject("b"), p2 = new GameObject("p2"), b2 = new GameObject("b2");
		var fx = new LongDistanceEffect(0, emit, p1, b1, 0.5f, null);
		fx.EffectExchange(p2, b2);
		Assert.False(p2.activeSelf || b2.activeSelf);
		// Unity destroys objects at the end of the frame, so the old pair only compares equal to
		// null after this Frame.
		Frame();
		Assert.True(p1 == null && b1 == null);
		fx.Attack();
		Advance(0.5f, 0.25f);
		Assert.True(b2.activeSelf && !p2.activeSelf && b2.transform.position.y > 0.3f);
	}

	/// <summary>
	/// Spawns a SnapScrollView with a content child at x and begins a drag, so that frame-to-frame
	/// moves of the content count as drag velocity.
	/// </summary>
	static RectTransform Scroll(out SnapScrollView s, float x)
	{
		s = Spawn<SnapScrollView>();
		var c = (RectTransform)new GameObject("c", typeof(RectTransform)).transform;
		c.SetParent(s.transform);
		c.anchoredPosition = new Vector2(x, 0);
		s.content = c;
		s.OnBeginDrag(new PointerEventData());
		return c;
	}

	[Fact]
	public void SnapCoastsAndSettlesOnSnap()
	{
		var c = Scroll(out var s, 0);
		for (int i = 0; i < 5; i++)
		{
			c.anchoredPosition += new Vector2(-20, 0);
			Frame();
		}
		s.OnEndDrag(new PointerEventData());
		// Coasting is capped at 600 frames so that a velocity that never reaches zero still ends
		// the loop.
		for (int i = 0; i < 600 && s.velocity.x != 0; i++) Frame();
		// snap is the nearest multiple of 100. For example, x = −183 rounds to −200, which passes
		// the check that the coast went past −100 and landed within 25 of a snap point.
		float x = c.anchoredPosition.x, snap = Mathf.Round(x / 100) * 100;
		Assert.True(snap < -100 && Mathf.Abs(x - snap) < 25, "x " + x);
		Advance(1);
		Assert.Equal(snap, c.anchoredPosition.x, 2);
		// A drag that moves the content by 30 but has no velocity must settle back on the same
		// snap point.
		c.anchoredPosition += new Vector2(30, 0);
		s.OnBeginDrag(new PointerEventData());
		s.OnEndDrag(new PointerEventData());
		Advance(1);
		Assert.Equal(new Vector2(snap, 0), c.anchoredPosition);
	}

	[Fact]
	public void SizeResetterResetsScaleOnEnable()
	{
		var b = Spawn<ButtonSizeResetter>();
		b.gameObject.SetActive(false);
		b.transform.localScale = Vector3.one * 0.8f;
		b.gameObject.SetActive(true);
		Near(Vector3.one, b.transform.localScale);
	}

	[Fact]
	public void PostRenderCallbacksRunOnceThenRemoveThemselves()
	{
		var cam = new GameObject("cam", typeof(Camera));
		int n = 0;
		CameraOnPostRenderCallback.RunOnPostRender(() => n++);
		CameraOnPostRenderCallback.RunOnPostRender(() => n += 10);
		Frame();
		// Queued callbacks are not run by a plain frame. The camera's OnPostRender runs both of
		// them: 1 + 10 = 11.
		Assert.Equal(0, n);
		Send(cam, "OnPostRender");
		Assert.Equal(11, n);
		Frame();
		// After running, the callback components remove themselves, so a second OnPostRender
		// changes nothing.
		Assert.Empty(cam.GetComponents<CameraOnPostRenderCallback>());
		Send(cam, "OnPostRender");
		Assert.Equal(11, n);
	}

	[Fact]
	public void TimeoutBlockerDarkensThenHidesAtTimeout()
	{
		var b = Spawn<TimeoutBlocker>(typeof(SpriteRenderer));
		var sr = b.GetComponent<SpriteRenderer>();
		b.Show(1);
		Frame(0.75f);
		// Show(1) times out at 1 s. At 0.75 s the sprite is black at alpha 0.8, and by 1.25 s it
		// is fully transparent.
		Assert.Equal(new Color(0, 0, 0, 0.8f), sr.color);
		Frame(0.5f);
		Assert.Equal(0f, sr.color.a);
	}

	[Fact]
	public void SkillBlockerFadesAlongCurveAndCallsLatestCallback()
	{
		var b = Make<UniqueSkillBlocker>(new GameObject("u"), "Callback", new UnityEvent());
		var sr = b.BlockerSprite;
		int first = 0, n = 0;
		b.Show(() => first++, 1);
		b.Show(() => n++, 1);
		// The second Show replaces the first callback. The expected alpha goes 0, then 1 at 0.3 s,
		// 0.5 at 0.65 s, and 0 by 1.65 s.
		Assert.Equal(0f, sr.color.a);
		Frame(0.3f);
		Assert.Equal(1f, sr.color.a, 3);
		Frame(0.35f);
		Assert.Equal(0.5f, sr.color.a, 3);
		Frame(0.5f);
		Frame(0.5f);
		Assert.Equal((0f, 0, 1), (sr.color.a, first, n));
		// Close runs the latest callback again (n = 2). Closing at 0.4 s into a new Show runs it
		// once, and the later timeout adds nothing (n = 3).
		b.Close();
		Assert.Equal(2, n);
		b.Show(() => n++, 1);
		Frame(0.4f);
		b.Close();
		Frame(1);
		Assert.Equal(3, n);
	}

	[Fact]
	public void ColliderButtonMouseDownInvokesOnClick()
	{
		var b = Spawn<ColliderButton>();
		// This send comes before any OnClick is assigned, and only the later send is expected to
		// count.
		Send(b.gameObject, "OnMouseDown");
		var e = new UnityEvent();
		int n = 0;
		e.AddListener(() => n++);
		SetField(b, "OnClick", e);
		Send(b.gameObject, "OnMouseDown");
		Assert.Equal(1, n);
	}

	[Fact]
	public void GemsSpawnApartFlyToTargetAndAreReused()
	{
		Prefab("Prefab/Effect/Gem", () => new GameObject("gem", typeof(PointToPointAnimator)));
		var t = Spawn<TopUIEffect>();
		Vector3 from = new Vector3(-2, 0, 0), to = new Vector3(3, 4, 0);
		// One gem is expected to appear per 0.1 s frame, and after 1 s every gem is at the target.
		t.PlayGemEffect(3, from, to);
		for (int i = 1; i <= 3; i++)
		{
			Assert.Equal(i, t.transform.childCount);
			Frame(0.1f);
		}
		Advance(1);
		foreach (var g in t.GetComponentsInChildren<PointToPointAnimator>(true))
		{
			Near(to, g.transform.position);
			g.gameObject.SetActive(false);
		}
		t.PlayGemEffect(2, from, to);
		Frame(0.1f);
		// The inactive gems are reused: two plays add no children, and only two of the three are
		// active.
		Assert.Equal(3, t.transform.childCount);
		Assert.Equal(2, t.GetComponentsInChildren<PointToPointAnimator>(false).Length);
	}
}
