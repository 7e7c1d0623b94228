/*
 * Tests bone and slot followers attached to a SkeletonGraphic whose data, built in Build, has the
 * bones root and hand and the slot glow. The canvas's 50 reference pixels per unit turn skeleton
 * units into local pixels, so a bone at (1, 2) puts its follower at (50, 100). Follow starts each
 * follower at (3, 4, z), so a follower that didn't move shows that start point. B, S and G are
 * aliases for the follower and lookup classes named in the usings.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using System.Linq;
using Xunit;
using B = BoneFollowerSkeletonGraphic;
using S = SlotFollowerSkeletonGraphic;
using G = SpineBoneSkeletonGraphics;

public class SpineFollowerTests : EngineTest
{
	static void Build(SkeletonGraphic g)
	{
		var d = new SkeletonData();
		d.Bones.AddRange(new[] { new BoneData("root"), new BoneData("hand") });
		d.Slots.Add(new SlotData("glow"));
		g.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		g.skeletonDataAsset.skeletonData = d;
		g.Initialize(false);
	}

	/// <summary>
	/// With built false the skeleton stays unbuilt, letting a test check that followers wait for
	/// it.
	/// </summary>
	static SkeletonGraphic Graphic(bool built = true)
	{
		var g = new GameObject("s", typeof(SkeletonRenderer)).AddComponent<SkeletonGraphic>();
		g.transform.SetParent(new GameObject("c").AddComponent<Canvas>().transform);
		// 50 pixels per skeleton unit; the expected positions below are bone coordinates times 50.
		g.canvas.referencePixelsPerUnit = 50;
		if (built) Build(g);
		return g;
	}

	static B Follow(SkeletonGraphic g, string name, Transform parent, float z = 0)
	{
		var f = new GameObject("f").AddComponent<B>();
		f.transform.SetParent(parent);
		f.transform.localPosition = new Vector3(3, 4, z);
		f.boneName = name;
		f.SkeletonGraphic = g;
		return f;
	}

	static string At(Component c) => c.transform.localPosition.ToString();

	/// <summary>
	/// Flipping X alone mirrors the bone's 30° to 330° (360 − 30), while flipping both axes brings
	/// it back to 30°.
	/// </summary>
	[Theory]
	[InlineData(false, false, 30f)]
	[InlineData(true, false, 330f)]
	[InlineData(true, true, 30f)]
	public void BoneFollower_Child_BonePixelsAndFlipRotation(bool fx, bool fy, float z)
	{
		var g = Graphic();
		var b = g.Skeleton.FindBone("hand");
		b.worldX = 1; b.worldY = 2; b.WorldRotationX = 30;
		g.Skeleton.flipX = fx; g.Skeleton.flipY = fy;
		var f = Follow(g, "hand", g.transform, 5);
		EngineHost.Frame();
		// The follower's starting z of 5 ends at 0 after following the bone.
		Assert.Equal("(50.00, 100.00, 0.00)", At(f));
		Assert.Equal(z, f.transform.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void BoneFollower_NonChild_ThroughSkeletonTransform()
	{
		// The graphic sits at (10, 0) turned 90°, so bone x 1 (50 px) runs along world y to (10,
		// 50). Rotation adds up to 30 + 90 = 120, and z keeps 7 because followZPosition is off.
		var g = Graphic();
		g.transform.position = new Vector3(10, 0, 0);
		g.transform.rotation = Quaternion.Euler(0, 0, 90);
		var b = g.Skeleton.FindBone("hand");
		b.worldX = 1; b.WorldRotationX = 30;
		var f = Follow(g, "hand", null, 7);
		f.followZPosition = false;
		EngineHost.Frame();
		Assert.Equal("(10.00, 50.00, 7.00)", At(f));
		Assert.Equal(120f, f.transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void BoneFollower_UnknownLogged_EmptyStaysPut_GetBone()
	{
		var g = Graphic();
		Follow(g, "nope", g.transform);
		var f = Follow(g, "", g.transform);
		EngineHost.Frame();
		Assert.Equal(new[] { "Error: Bone not found: nope" }, EngineHost.Logs);
		// An empty bone name logs nothing and leaves the follower at its start (3, 4, 0).
		Assert.Equal("(3.00, 4.00, 0.00)", At(f));
		Assert.Same(g.Skeleton.FindBone("hand"), G.GetBone("hand", g));
		Assert.Equal("root", G.GetBoneData("root", g.skeletonDataAsset).Name);
	}

	[Fact]
	public void BoneFollower_WaitsForSkeleton_RefindsBoneOnRebuild()
	{
		var g = Graphic(false);
		var f = Follow(g, "hand", g.transform);
		EngineHost.Frame();
		Assert.Null(G.GetBone("hand", g));
		Build(g);
		g.Skeleton.FindBone("hand").worldX = 1;
		// Two frames after building, the follower has found hand: worldX 1 gives x 50.
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal("(50.00, 0.00, 0.00)", At(f));
		g.Initialize(true);
		g.Skeleton.FindBone("hand").worldX = 2;
		g.GetComponent<SkeletonRenderer>().Initialize(true);
		// After a rebuild the follower finds the new hand bone: worldX 2 gives 100.
		EngineHost.Frame();
		Assert.Equal("(100.00, 0.00, 0.00)", At(f));
	}

	[Fact]
	public void SlotFollower_CopiesAlphaEachFrame_UnknownLogged()
	{
		var g = Graphic();
		var slot = g.Skeleton.FindSlot("glow");
		CanvasGroup C(string n)
		{
			var x = new GameObject("f").AddComponent<S>();
			x.slotName = n;
			x.SkeletonGraphic = g;
			return x.GetComponent<CanvasGroup>();
		}
		CanvasGroup f = C("glow"), bad = C("nope"), none = C("");
		slot.A = 0.4f;
		EngineHost.Frame();
		Assert.Equal(0.4f, f.alpha);
		slot.A = 0.1f;
		EngineHost.Frame();
		// The slot's alpha is copied each frame (0.4, then 0.1); unknown and empty slot names
		// leave alpha at 1.
		Assert.Equal(new[] { 0.1f, 1f, 1f }, new[] { f.alpha, bad.alpha, none.alpha });
		// Distinct, since the error may be logged on more than one frame.
		Assert.Equal(new[] { "Error: Slot not found: nope" }, EngineHost.Logs.Distinct());
	}
}
