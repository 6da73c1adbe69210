/*
 * Drives the trigger scripts and Localizator directly, without Program or the network: each
 * trigger test builds the scripts, sends OnTriggerEnter with a tagged collider, and checks the
 * camera flag or the renderers that follow.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TriggerTests
{
	/// <summary>
	/// Sends the same message, with a collider of that tag, as Program.Enter does.
	/// </summary>
	private static void Enter(MonoBehaviour trigger, string tag) => trigger.SendMessage("OnTriggerEnter", new Collider { tag = tag });

	[Fact]
	public void TunnelFlipsTheCameraOnEachVassaEntry()
	{
		CameraController textCam = new CameraController();
		kor_tunel tunel = new kor_tunel { textCam = textCam };
		Enter(tunel, "Untagged");
		Assert.False(textCam.mayPerekl);
		Enter(tunel, "vassa");
		Assert.True(textCam.mayPerekl);
		Enter(tunel, "vassa");
		Assert.False(textCam.mayPerekl);
	}

	[Fact]
	public void GroundMeshesFlipInTheOrderOfTheFront()
	{
		offMesh front = new offMesh { meshZemla = new Renderer() };
		offMesh2 after = new offMesh2 { meshZemla = new Renderer(), Front = front };
		offMesh3 before = new offMesh3 { meshZemla = new Renderer(), Front = front };
		// Only a collider tagged "vassa" changes anything; "Untagged" leaves all as it was.
		Enter(front, "Untagged");
		Assert.True(front.meshZemla.enabled && !front.flag);
		// Before the front is entered, offMesh2 stays on and offMesh3 turns off; once the front's
		// flag is set, both turn off.
		Enter(after, "vassa");
		Assert.True(after.meshZemla.enabled);
		Enter(before, "vassa");
		Assert.False(before.meshZemla.enabled);
		Enter(front, "vassa");
		Assert.True(!front.meshZemla.enabled && front.flag);
		Enter(before, "vassa");
		Assert.False(before.meshZemla.enabled);
		Enter(after, "vassa");
		Assert.False(after.meshZemla.enabled);
	}

	[Fact]
	public void LocalizatorGivesTheSystemLanguage()
	{
		// The stub's systemLanguage reads CurrentUICulture, so setting it chooses the language for
		// GetString.
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		Assert.Equal("Начать игру", Localizator.GetString("Start Game"));
		Assert.Equal("No such key", Localizator.GetString("No such key"));
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Assert.Equal("Start Game", Localizator.GetString("Start Game"));
	}
}
