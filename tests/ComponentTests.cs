// The helpers used anywhere: the real-time regulator, AdaptiveUI and GetCameraFOV against the UIRoot,
// SkinnedMesh.BakeMesh and the transform/component extensions, each on the few objects it needs.
using System;
using System.IO;
using System.Reflection;
using CommonContainer;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	[Fact]
	public void RegulatorCountsRealTimeEvenWhenTheGameIsPaused()
	{
		World.Start(null);
		// With the time scale at zero, game time stands still, so the regulator can only expire by
		// counting real time.
		Time.timeScale = 0;
		var regulator = new FlexibleRealTimeRegulator();
		Assert.False(regulator.IsTimeEnd());   // a fresh one is disabled
		regulator.ResetPeriodTime(0.1f);
		// At 0.02 s per host frame, as the other tests count frames, 4 frames make 0.08 s, short
		// of the 0.1 s period; 2 more make 0.12 s.
		Host.RunFrames(4);
		Assert.False(regulator.IsTimeEnd());
		Host.RunFrames(2);
		Assert.True(regulator.IsTimeEnd());
		regulator.DisableRegulator();
		Assert.False(regulator.IsTimeEnd());
		regulator.ReEnableRegulator();         // restarts the same 0.1 s wait from now
		Assert.False(regulator.IsTimeEnd());
		Host.RunFrames(6);
		Assert.True(regulator.IsTimeEnd());
	}

	[Fact]
	public void AdaptiveUIKeepsA480By800AreaAndTheCameraFOVFollows()
	{
		World.Start(null);
		UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();
		// 1080/2160 is 0.5, narrower than 480/800 = 0.6, so the 480 width is kept: manualHeight =
		// 480 * 2160 / 1080 = 960.
		Host.SetScreen(1080, 2160);   // taller than 800/480: scaled by width
		Functions.AdaptiveUI();
		Assert.Equal(960, root.manualHeight);
		// The field of view scales with the UI height: 60 * 960 / 800 = 72.
		Assert.Equal(72f, Functions.GetCameraFOV(60f), 3);
		// Screen pixels become UI units by 960 / 2160: 216 gives 96 and 108 gives 48.
		Assert.Equal(new Vector2(96f, 48f), Functions.GetActiveScreenSize(216, 108));
		Host.SetScreen(1280, 720);    // wider: the fixed 800 height
		Functions.AdaptiveUI();
		Assert.Equal(800, root.manualHeight);
		// At the fixed 800 height the factor is 800 / 800, so the 60 degrees come back unchanged.
		Assert.Equal(60f, Functions.GetCameraFOV(60f), 3);
	}

	[Fact]
	public void BakeMeshRecordsTheBonesWeightsAndBoneSpaceOffsetOfEachVertex()
	{
		World.Start(null);
		var body = new GameObject("Body");
		body.transform.position = new Vector3(0, 1, 0);
		var hip = new GameObject("Hip").transform;
		var spine = new GameObject("Spine").transform;
		spine.position = new Vector3(0, 2, 0);
		spine.rotation = Quaternion.Euler(0, 90, 0);
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), Vector3.zero };
		// Vertex 1 names bone 1 a second time in slot 2 with weight zero, and vertex 2 has all
		// weights zero. The counts checked below show that neither adds a bone entry.
		mesh.boneWeights = new[] {
			new BoneWeight { boneIndex0 = 0, weight0 = 1f },
			new BoneWeight { boneIndex0 = 1, weight0 = 0.75f, boneIndex1 = 0, weight1 = 0.25f, boneIndex2 = 1 },
			new BoneWeight(),
		};
		var renderer = body.AddComponent<SkinnedMeshRenderer>();
		renderer.sharedMesh = mesh;
		renderer.bones = new[] { hip, spine };
		var skinned = body.AddComponent<SkinnedMesh>();

		// The bake reports its totals on the console. The output is captured to check them and
		// restored in finally, so a throwing bake cannot leave the console redirected for later
		// tests.
		var log = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(log);
		try { skinned.BakeMesh(null); }   // the renderer's mesh is used
		finally { Console.SetOut(old); }

		Assert.Contains("3 vertices, 3 weights, 2 bones", log.ToString());
		// allBones has one list per vertex: vertex 0 has one bone, vertex 1 has two, vertex 2
		// none.
		Assert.Equal(new[] { 1, 2, 0 }, skinned.allBones.ConvertAll(b => b.Count));
		SkinnedMesh.Bone first = skinned.allBones[0][0], spineBone = skinned.allBones[1][0], hipBone = skinned.allBones[1][1];
		Assert.Same(hip, Field(first, "bone"));
		Assert.Equal(new Vector3(1, 1, 0), (Vector3)Field(first, "delta"));   // world (1,1,0) from the hip at the origin
		Assert.Same(spine, Field(spineBone, "bone"));
		Assert.Equal(0.75f, (float)Field(spineBone, "weight"));
		// The vertex sits at world (1,2,0), which is (1,0,0) from the spine; undoing the spine's
		// 90 degree turn gives (0,0,1).
		Assert.True(Vector3.Distance(new Vector3(0, 0, 1), (Vector3)Field(spineBone, "delta")) < 1e-4f);   // turned spine
		Assert.Same(hip, Field(hipBone, "bone"));
		Assert.Equal(0.25f, (float)Field(hipBone, "weight"));
	}

	[Fact]
	public void ExtensionsMoveOneAxisAndAddOrRemoveComponentsDownTheHierarchy()
	{
		World.Start(null);
		var root = new GameObject("Root");
		var arm = new GameObject("Arm", typeof(Rigidbody));
		var hand = new GameObject("Hand", typeof(Rigidbody));
		var leg = new GameObject("Leg", typeof(Rigidbody), typeof(AudioSource));
		arm.transform.SetParent(root.transform);
		hand.transform.SetParent(arm.transform);
		leg.transform.SetParent(root.transform);

		root.transform.position = new Vector3(10, 0, 0);
		root.transform.rotation = Quaternion.Euler(0, 90, 0);
		root.transform.localScale = Vector3.one * 2;
		arm.transform.localPosition = new Vector3(1, 2, 3);   // world (16, 4, -2)
		// Only the world x changes; the world y and z stay at 4 and -2.
		arm.transform.SetPositionX(0);
		Assert.True(Vector3.Distance(new Vector3(0, 4, -2), arm.transform.position) < 1e-4f);
		hand.transform.localPosition = new Vector3(1, 2, 3);
		hand.transform.SetLocalPositionY(7);
		Assert.Equal(new Vector3(1, 7, 3), hand.transform.localPosition);
		hand.transform.localRotation = Quaternion.Euler(0, 30, 0);
		hand.transform.ResetLocalAll();
		Assert.Equal(Vector3.zero, hand.transform.localPosition);
		Assert.Equal(Quaternion.identity, hand.transform.localRotation);

		// The components come back parent first and depth first: Hand, under Arm, comes before
		// Arm's sibling Leg.
		Assert.Equal(new[] { root, arm, hand, leg }, Array.ConvertAll(root.AddComponentRecursively<BoxCollider>(), c => c.gameObject));
		// A null root gives an empty array, not an exception.
		Assert.Empty(((GameObject)null).AddComponentRecursively<BoxCollider>());
		AudioSource legSound = leg.GetComponent<AudioSource>();
		// The add goes only to objects that have a Rigidbody. Leg's existing AudioSource is handed
		// back rather than a second one added, as the next two checks show.
		AudioSource[] sounds = root.AddComponentRecursively<AudioSource, Rigidbody>();   // not on Root, which lacks one
		Assert.Equal(new[] { arm, hand, leg }, Array.ConvertAll(sounds, c => c.gameObject));
		Assert.Same(legSound, sounds[2]);
		Assert.Single(leg.GetComponents<AudioSource>());

		root.RemoveComponentRecursively<AudioSource>();
		// Removal is deferred, so the component is still there until the frame ends.
		Assert.NotNull(leg.GetComponent<AudioSource>());   // destroyed at the end of the frame
		Host.RunFrame();
		Assert.Null(arm.GetComponent<AudioSource>());
		Assert.Null(leg.GetComponent<AudioSource>());
	}
}
