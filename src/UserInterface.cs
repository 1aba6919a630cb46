/*
 * Draws the in-level Unity IMGUI overlay and runs a small state machine over InterfaceMode. Each
 * OnGUI call switches on Mode to draw the pause button, the pause menu, the win screen or the
 * game-over screen, then draws the shared corner and top text. Buttons either change Mode or load
 * a scene by build index. Each screen sets Time.timeScale from its inspector field.
 * SoundPlayedMode makes the win and lose sounds play only once per mode change, even though those
 * screens are redrawn on every GUI call.
 */
using UnityEngine;

public class UserInterface : ParentInterface
{
	/// <summary>
	/// Assigned in Awake, so other scripts can reach the most recently awakened instance.
	/// </summary>
	public static  UserInterface 	Instance;
	public int 			LevelNumber = 1;
	public bool 		AccelerationControl = false;
	public bool			ShowOldScores = false;
	public bool			CompletedLevelStore = false;
	public int 			OldScores = 0;
	Texture2D 			PlayButton = null;
	Texture2D 			NextLevelButton = null;
	Texture2D 			PauseButton = null;
	Texture2D 			MenuButton = null;
	Texture2D 			RestartButton = null;
	InterfaceMode		SoundPlayedMode = InterfaceMode.None;
	
	public float PauseTimeScale = 0;
	public float WinTimeScale = 0;
	public float GameOverTimeScale = 0;
	
	void Awake ()
	{
		UserInterface.Instance = this;
		if (AccelerationControl)
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Time.timeScale persists across scene loads, so a scene reloaded from a paused or ended
		// screen would otherwise start frozen or slowed.
		Time.timeScale = 1.0f;
	}
	
	void Start ()
	{
		base.Start ();
		Mode = InterfaceMode.Game;

		Load ();
	}
	
	void Load ()
	{
		Banner = Interface.GetTexture("banner");
		PlayButton = Interface.GetTexture("PlayButton");
		NextLevelButton = PlayButton;
		PauseButton = Interface.GetTexture("PauseButton");
		MenuButton = Interface.GetTexture("MenuButton");
		RestartButton = Interface.GetTexture("RestartButton");
	}

	void DrawCommonInfo ()
	{
		if (LeftUpText != string.Empty)
			ShadowLabel (leftTextRect, LeftUpText);
		if (CenterText != string.Empty)
			ShadowLabel (topTextRect, CenterText);
	}

	void OnWin ()
	{
		// OnWin runs on every GUI event, so comparing Mode with the last mode that played a sound
		// keeps the win sound to a single play.
		if (SoundPlayedMode != Mode)
			SoundPlayer.PlaySound ("win", false);
		SoundPlayedMode = Mode;
		if (CompletedLevelStore)
			SaveProgress ();
		Time.timeScale = WinTimeScale;
		ShadowLabel (centerTextRect, Localizator.GetString ("You won!"));
		if (GUI.Button (centerLeftButton, MenuButton, new GUIStyle ()))
		{
			SoundPlayer.PlaySound ("click", false);
			Application.LoadLevel (0);
		}
		if (GUI.Button (centerButton, RestartButton, new GUIStyle ()))
		{
			SoundPlayer.PlaySound ("click", false);
			Application.LoadLevel (Application.loadedLevel);
		}
		// LevelNumber is used as the next scene's build index. For example, with levelCount 5,
		// LevelNumber 3 shows the button (4 < 5), while LevelNumber 4 hides it.
		if (LevelNumber + 1 < Application.levelCount)
			if (GUI.Button (centerRightButton, NextLevelButton, new GUIStyle ()))
			{
				SoundPlayer.PlaySound ("click", false);
				Application.LoadLevel (LevelNumber + 1);
			}
	}

	void OnGameOver ()
	{
		if (SoundPlayedMode != Mode)
			SoundPlayer.PlaySound ("loose", false);
		SoundPlayedMode = Mode;
		Time.timeScale = GameOverTimeScale;
		ShadowLabel (centerTextRect, Localizator.GetString ("Game Over!"));
		if (GUI.Button (centerLeftButton, MenuButton, new GUIStyle ()))
		{
			Application.LoadLevel (0);
		}
		if (GUI.Button (centerButton, RestartButton, new GUIStyle ()))
		{
			Application.LoadLevel (Application.loadedLevel);
		}
	}

	void SaveProgress ()
	{
		// GetInt returns 0 for a missing key, so the first win of any level above 0 is stored.
		// Later calls only write when the level is higher.
		int completedLevel = PlayerPrefs.GetInt ("completed");
		if (completedLevel < LevelNumber)
		{
			PlayerPrefs.SetInt ("completed", LevelNumber);
			PlayerPrefs.Save ();
		}
	}
	
	void DrawMenu ()
	{
		Time.timeScale = PauseTimeScale;
		if (GUI.Button (centerLeftButton, MenuButton, new GUIStyle ()))
		{
			Application.LoadLevel (0);
		}
		if (GUI.Button (centerButton, RestartButton, new GUIStyle ()))
		{
			Application.LoadLevel (Application.loadedLevel);
		}
		if (GUI.Button (centerRightButton, PlayButton, new GUIStyle ()))
		{
			SoundPlayer.PlaySound ("click", false);
			// Restores normal speed before returning to Game, because DrawMenu set the pause
			// scale.
			Time.timeScale = 1.0f;
			Mode = InterfaceMode.Game;
		}
	}

	void DrawPauseButton ()
	{
		if (GUI.Button (rightTopButton, PauseButton, new GUIStyle ()))
		{
			SoundPlayer.PlaySound ("click", false);
			Mode = InterfaceMode.GameMenu;
		}
	}


	public virtual void OnGUI()
	{
		base.OnGUI ();
		switch (Mode)
		{
		case InterfaceMode.Game:
			DrawPauseButton ();
			break;
		case InterfaceMode.GameMenu:
			DrawMenu ();
			break;
		case InterfaceMode.Win:
			OnWin ();
			break;
		case InterfaceMode.Loose:
			OnGameOver ();
			break;
		}
		// Drawn after the mode-specific controls, in every mode.
		DrawCommonInfo ();
	}

}
public enum InterfaceMode
{
	None = 0,
	MainMenu = 1,
	Settings = 2,
	LevelSelect = 3,
	MultiplayerSelect = 4,
	Lobby = 5,
	Game = 6,
	GameMenu = 7,
	Win = 8,
	Loose = 9
}
