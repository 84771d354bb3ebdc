using System.Collections.Generic;
using UnityEngine;
using gameplay;
using Xunit;

public class BattlefieldTests
{
	// The scene's objects: camera rig with the camera on a child, a field container, a placeholder
	// field prefab; the fields are set before the object goes active, so Awake sees them as in a scene.
	static (BattleFieldCtrl ctrl, Transform fields, Transform cam) build()
	{
		Host.Reset();
		var go = new GameObject("BattleField");
		go.SetActive(false);
		var outside = new GameObject("CameraOutside");
		outside.transform.position = new Vector3(0f, 0f, -35.5f);
		var camGo = new GameObject("MainCamera");
		camGo.transform.SetParent(outside.transform, false);
		var fields = new GameObject("BattleFields").transform;
		var ctrl = go.AddComponent<BattleFieldCtrl>();
		ctrl.cameraOutside = outside.transform;
		ctrl.mainCamera = camGo.AddComponent<Camera>();
		ctrl.battleFieldPrefab = Host.Prefab("BattleFieldPrefab");
		ctrl.battleFields = fields;
		go.SetActive(true);
		return (ctrl, fields, camGo.transform);
	}

	[Fact]
	public void levelsMoveTheCameraAndRecycleFields()
	{
		var (ctrl, fields, _) = build();
		Assert.Equal(2, fields.childCount);
		Assert.Equal(0f, fields.GetChild(0).position.z);
		Assert.Equal(100f, fields.GetChild(1).position.z);

		var calls = new List<string>();
		Assert.Equal(20f, ctrl.moveToNextLevel(() => calls.Add("down"), () => calls.Add("up"), () => calls.Add("complete")));
		Assert.Equal(new[] { "down" }, calls);
		Host.Run(0.3f);
		// Mid-tween: halfway there, and a second call changes nothing.
		Assert.Equal(-25.5f, ctrl.cameraZ, 3);
		Assert.Equal(20f, ctrl.moveToNextLevel(() => calls.Add("again"), () => calls.Add("again"), () => calls.Add("again")));
		Assert.Equal(new[] { "down" }, calls);
		Host.Run(0.3f);
		Assert.Equal(-15.5f, ctrl.cameraZ, 3);
		Assert.Equal(new[] { "down", "up", "complete" }, calls);
		Assert.False(ctrl.isInAnimated);

		for (int i = 2; i <= 5; i++)
		{
			Assert.Equal(20f * i, ctrl.moveToNextLevel());
			Assert.Equal(0f, fields.GetChild(0).position.z);  // recycled only when the fifth move ends
			Host.Run(0.6f);
		}
		Assert.Equal(64.5f, ctrl.cameraZ, 3);
		Assert.Equal(200f, fields.GetChild(0).position.z);
		Assert.Equal(100f, fields.GetChild(1).position.z);
	}

	[Fact]
	public void shakeOffsetsTheCameraThenRestoresIt()
	{
		var (ctrl, _, cam) = build();
		int done = 0;
		ctrl.shake(0.5f, () => done++);
		Host.Frame(1f / 30);
		Assert.NotEqual(Vector3.zero, cam.localPosition);
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, cam.localPosition);
		Assert.Equal(Quaternion.identity, cam.localRotation);
		Assert.Equal(1, done);
		Host.Run(0.5f);
		Assert.Equal(1, done);
	}
}
