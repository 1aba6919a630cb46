/*
 * Runs the built example host as a child process, feeds it a whole script of typed commands on
 * standard input and checks the lines it prints. Host starts each run with no saved prefs and an
 * English locale; Restart keeps whatever prefs file is there, so a test can seed it or check what
 * a run left. Tests run one at a time because they all share that one prefs file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the README runs: the example host, its arguments and typed commands, and what it prints.
// At 800x480: Play (400 350), Multiplayer (400 320), Options (40 40), top right Close, Back or Pause (750 40),
// level pictures (280 220), (383 220), (485 220); centre left, centre and centre right buttons (297 240), (400 240), (503 240).
public class HostTests {
	/// <summary>
	/// The same file the stub's PlayerPrefs uses, since example.dll is started from this same
	/// folder.
	/// </summary>
	static string Prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

	static string Host(string input, params string[] args){
		File.Delete(Prefs);
		return Restart(input, "en_US.UTF-8", args);
	}

	static string Restart(string input, string language, params string[] args){
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
		foreach(string arg in args)
			start.ArgumentList.Add(arg);
		// The child's culture comes from LC_ALL, and Application.systemLanguage is read from it.
		start.Environment["LC_ALL"] = language;
		using(Process host = Process.Start(start)){
			host.StandardInput.Write(input);
			// Closing input ends the host's read loop once all commands are read.
			host.StandardInput.Close();
			// Output is read to the end before waiting, so a full pipe can't block the host.
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			// Exit code 0 means no exception escaped the host.
			Assert.Equal(0, host.ExitCode);
			return output;
		}
	}

	static int Count(string output, string text){
		// Counts lines, not occurrences, that start with the text.
		return output.Split('\n').Count(l => l.StartsWith(text));
	}

	[Fact]
	public void MainMenuShowsItsButtonsAndTheCloseButtonAndBannerOnlyWhereAsked(){
		string plain = Host("");
		Assert.Contains("Label \"Play\"", plain);
		// At 800x480 a button is 480/7, about 68.57, wide and high.
		Assert.Contains("Button OptionsButton (10, 10, 68.57, 68.57)", plain);
		Assert.DoesNotContain("CloseButton", plain);
		Assert.DoesNotContain("banner", plain);
		string full = Host("", "BTMultiplayer=true", "BannerShow=true", "platform=Android", "MainMenuTitle=Title", "MainMenuBackground=Back");
		// The background comes before LeftPlayPart and ends at 420, above the banner that is 480/8
		// = 60 high.
		Assert.InRange(full.IndexOf("DrawTexture Back (0, 0, 800, 420)"), 0, full.IndexOf("DrawTexture LeftPlayPart"));
		// 342.86 is five buttons (5 × 68.57) and 34.29 half of one.
		Assert.Contains("DrawTexture Title (34.29, 0, 765.71, 342.86)", full);
		Assert.Contains("Label \"Single player\"", full);
		Assert.Contains("Label \"Multiplayer\"", full);
		Assert.Contains("Button CloseButton", full);
		Assert.Contains("DrawTexture banner (0, 420, 800, 60)", full);
	}

	[Fact]
	public void PlayLoadsTheFirstLevelOrOpensTheLevelSelect(){
		Assert.Contains("Scene 1", Host("click 400 350\n"));
		// The blank line runs one frame with no click between the two clicks.
		string select = Host("click 400 350\n\nclick 485 220\n", "LevelChange=true");
		Assert.Contains("Button Level3", select);
		Assert.DoesNotContain("Scene 1", select);
		Assert.Contains("Scene 3", select);
	}

	[Fact]
	public void LevelSelectLoadsOpenLevelsOnlyAndGoesBack(){
		// Seeded before Restart, which keeps it, unlike Host.
		File.WriteAllText(Prefs, "completed=1\n");
		string output = Restart("click 400 350\nclick 485 220\nclick 750 40\nclick 400 350\nclick 383 220\n", "en_US.UTF-8", "LevelChange=true", "LockedLevels=true");
		// The third picture's click point, 485 220, lies inside this rect, so that click loads
		// nothing.
		Assert.Contains("Button LockedButton (451.43, 188.57, 68.57, 68.57)", output);
		Assert.DoesNotContain("Scene 3", output);
		// The Back click at 750 40 brings back the menu's options button.
		Assert.True(output.LastIndexOf("Button OptionsButton") > output.IndexOf("Button LockedButton"));
		Assert.Contains("Scene 2", output);
	}

	[Fact]
	public void MenuShowsLoadingForAFrameBeforeTheLevel(){
		string output = Host("click 400 350\n");
		Assert.Equal(2, Count(output, "Label \"Loading...\""));
		Assert.True(output.IndexOf("Loading...") < output.IndexOf("Scene 1"));
	}

	[Fact]
	public void MultiplayerLoadsItsSceneOrOpensTheNetworkSelect(){
		// A scene named by string makes the host print this and stop.
		Assert.Contains("Scene BTNetworkLoader loaded", Host("click 400 320\n", "BTMultiplayer=true"));
		string both = Host("click 400 320\nclick 480 240\n", "BTMultiplayer=true", "WFMultiplayer=true");
		Assert.Contains("Button BTButton", both);
		Assert.Contains("Scene WFNetworkLoader loaded", both);
	}

	[Fact]
	public void SettingsSwitchMusicAndSoundsAndAreKeptAcrossARestart(){
		string output = Host("click 40 40\nclick 297 240\nclick 503 240\nclick 750 40\n");
		Assert.Contains("AudioSource.Stop Track", output);
		Assert.Contains("Button SoundButtonOff", output);
		Assert.Equal(3, Count(output, "PlayClipAtPoint click")); // the Back click is silent
		// Restart keeps the prefs the first run saved at exit.
		string restarted = Restart("click 40 40\n\n", "en_US.UTF-8");
		Assert.DoesNotContain("AudioSource.Play", restarted);
		Assert.Contains("Button MusicButtonOff", restarted);
		Assert.Contains("Button SoundButtonOff", restarted);
	}

	[Fact]
	public void CloseButtonQuits(){
		// Close ends the host, so the later click on options is never read.
		Assert.DoesNotContain("MusicButtonOn", Host("click 750 40\nclick 40 40\n", "platform=Android"));
	}

	[Fact]
	public void PauseMenuResumesRestartsAndGoesToTheMenu(){
		string resumed = Host("click 400 350\nclick 750 40\nclick 503 240\n\n");
		Assert.Contains("Button RestartButton", resumed);
		// The last line printed is the pause button, so the game is back in play.
		Assert.StartsWith("Button PauseButton", resumed.TrimEnd().Split('\n').Last());
		string output = Host("click 400 350\nclick 750 40\nclick 400 240\nclick 750 40\nclick 297 240\n", "LeftUpText=Score 5");
		Assert.Contains("Label \"Score 5\"", output);
		// Scene 1 is built twice, the second time from the pause menu.
		Assert.Equal(2, Count(output, "Scene 1"));
		Assert.True(output.LastIndexOf("Scene 0") > output.LastIndexOf("Scene 1"));
	}

	[Fact]
	public void WinSavesTheProgressNeverLowerAndOffersTheNextLevelOnlyWhereThereIsOne(){
		string output = Host("click 400 350\nwin\n\n", "CompletedLevelStore=true");
		Assert.Contains("Label \"You won!\"", output);
		Assert.Equal(1, Count(output, "PlayClipAtPoint win"));
		Assert.Contains("Button MenuButton", output);
		Assert.Contains("Button PlayButton", output);
		// The host writes the prefs file when it ends.
		Assert.Contains("completed=1", File.ReadAllText(Prefs));
		File.WriteAllText(Prefs, "completed=2\n");
		// With Levels=1 there is no level after the first.
		Assert.DoesNotContain("Button PlayButton", Restart("click 400 350\nwin\n", "en_US.UTF-8", "CompletedLevelStore=true", "Levels=1"));
		// Winning level 1 leaves the saved 2 in place.
		Assert.Contains("completed=2", File.ReadAllText(Prefs));
	}

	[Fact]
	public void GameOverShowsMenuAndRestart(){
		string output = Host("click 400 350\nlose\n\n");
		Assert.Contains("Label \"Game Over!\"", output);
		Assert.Equal(1, Count(output, "PlayClipAtPoint loose"));
		Assert.Contains("Button RestartButton", output);
		Assert.DoesNotContain("Button PlayButton", output);
	}

	[Fact]
	public void MusicPlaysAnotherTrackOnceOneEnds(){
		// wait 5 moves the clock 5 seconds in one frame.
		Assert.Equal(2, Count(Host("\nwait 5\n"), "AudioSource.Play Track"));
	}

	[Fact]
	public void LayoutIsComputedAgainWhenTheScreenChanges(){
		// At 700x420 the button size is 420/7 = 60.
		Assert.Contains("Button OptionsButton (10, 10, 60, 60)", Host("resize 700 420\n"));
	}

	[Fact]
	public void TextsAreInTheSystemsLanguageWhereThereIsATable(){
		string output = Restart("click 400 350\nwin\n", "ru_RU.UTF-8");
		Assert.Contains("Label \"Играть\"", output);
		Assert.Contains("Label \"Загрузка...\"", output);
		Assert.Contains("Label \"Вы победили!\"", output);
	}
}
