/*
 * Drives the scripts in this test process on the stub engine: objects are made directly, messages
 * are sent by hand, and printed output is caught when a test needs it. The engine's state is
 * static and shared, so tests set the screen and input they rely on, and those that change the
 * banner flag or make a camera undo that at the end.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// The scripts' public members, called as a game's own scripts would.
public class ScriptTests {
	/// <summary>
	/// Makes the inherited Button and RepeatButton callable from the tests.
	/// </summary>
	class GameInterface : UserInterface {
		public bool Tap(Rect rect, bool onEnd){
			return Button(rect, null, onEnd);
		}

		public bool Hold(Rect rect){
			return RepeatButton(rect, null);
		}
	}

	static string Printed(Action action){
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try{
			action();
		}
		finally{
			// The console is put back even when the action throws.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void SoundPlayerPicksMutesAndRestartsSounds(){
		GameObject camera = new GameObject("Main Camera");
		MusicPlayer music = camera.AddComponent<MusicPlayer>();
		SoundPlayer player = camera.AddComponent<SoundPlayer>();
		player.Message("Awake");
		Printed(() => music.Message("Start"));
		Assert.Contains("PlayClipAtPoint click", Printed(() => SoundPlayer.PlaySound("cli")));
		Assert.Contains("No sound founded", Printed(() => SoundPlayer.PlaySound("drum")));
		SoundPlayer.Enabled = false;
		Assert.Equal("", Printed(() => SoundPlayer.PlaySound("click")));
		SoundPlayer.Enabled = true;

		Printed(() => SoundPlayer.PlaySound("win", true));
		AudioSource track = music.GetComponent<AudioSource>();
		Time.deltaTime = 1;
		player.Message("Update");
		Assert.True(track.mute);
		player.Message("Update");
		Assert.False(track.mute);

		Assert.True(player.PlayLoopSound("loose"));
		Assert.False(player.PlayLoopSound("loose"));
		Time.unscaledTime += 2;
		Assert.True(player.PlayLoopSound("loose"));
		Object.Destroy(camera);
	}

	[Fact]
	public void ButtonsAnswerTouchesInsideTheirRectAndClicks(){
		Screen.width = 800;
		Screen.height = 480;
		Interface.BannerShow = true;
		GameInterface ui = new GameObject("Main Camera").AddComponent<GameInterface>();
		Printed(() => ui.Message("Start"));
		Rect rect = new Rect(100, 100, 50, 50); // touches count from the bottom of the screen, 480
		// Touch y 360 from the bottom is 480 - 360 = 120 from the top, inside the rect's 100 to
		// 150.
		Input.touches = new[] { new Touch { position = new Vector2(120, 360), phase = TouchPhase.Began } };
		// Counted before and after to show that drawing the buttons leaves no new live texture.
		int textures = Object.FindObjectsOfType(typeof(Texture2D)).Length;
		Printed(() => {
			Assert.True(ui.Tap(rect, false));
			Assert.False(ui.Tap(rect, true));
			Assert.True(ui.Hold(rect));
			Assert.False(ui.Tap(new Rect(300, 100, 50, 50), false));
			Input.touches[0].phase = TouchPhase.Ended;
			Assert.True(ui.Tap(rect, true));
			Input.touches = new Touch[0];
			// A click is given in GUI coordinates, top down, with no flip.
			GUI.click = new Vector2(120, 120);
			Assert.True(ui.Tap(rect, false));
		});
		Assert.Equal(textures, Object.FindObjectsOfType(typeof(Texture2D)).Length);
		// Mouse y 10 from the bottom falls within a 60-high banner (480/8 at 800x480); y 100 does
		// not.
		Input.mousePosition = new Vector3(10, 10, 0);
		Assert.True(ui.OnBanner());
		Input.mousePosition = new Vector3(10, 100, 0);
		Assert.False(ui.OnBanner());
		Interface.BannerShow = false;
		Object.Destroy(ui.gameObject);
	}

	[Fact]
	public void InterfaceGivesTexturesByNameAndSizesFromTheScreen(){
		Assert.Equal("PauseButton", Interface.GetTexture("PauseButton").name);
		Screen.width = 480;
		Screen.height = 800;
		Interface.BannerShow = true;
		Interface.Reinit();
		// The shorter side, 480, over 7, checked to three decimals; the banner below is 480/8 = 60
		// high.
		Assert.Equal(480, Interface.defaultButtonSizeX * 7, 3);
		Assert.Equal(Interface.defaultButtonSizeX, Interface.defaultButtonSizeY);
		Assert.Equal(480, Interface.bannerSizeX);
		Assert.Equal(60, Interface.bannerSizeY);
		Interface.BannerShow = false;
		Interface.Reinit();
		Assert.Equal(0, Interface.bannerSizeY);
	}
}
