/*
 * Runs the main menu as an immediate-mode GUI state machine built on ParentInterface. Awake passes
 * the banner flag to Interface, seeds level progress and restores the sound switches from
 * PlayerPrefs. Start goes through the base class, which builds the shared rects and then calls
 * Init to lay out this menu; after that, Load fetches the textures. Each OnGUI pass draws the
 * background and then either a loading label or the screen selected by Mode. Buttons on those
 * screens switch Mode, load a level or a network scene, or toggle and save the sound flags.
 */
using System;
using UnityEngine;

public class MainMenu : ParentInterface{
	public bool BannerShow = false;
	public bool LevelChange = false;
	public bool LockedLevels = false;
	public bool BTMultiplayer = false;
	public bool WFMultiplayer = false;
	/// <summary>
	/// True when either transport is enabled. It decides where the Play button sits and whether the
	/// Multiplayer button is drawn.
	/// </summary>
	public bool Multiplayer{
		get { return BTMultiplayer || WFMultiplayer;}
	}
	public string BTMutliplayerScene = "BTNetworkLoader";
	public string WFMultiplayerScene = "WFNetworkLoader";
	
	public Texture2D MainMenuBackground;
	public Texture2D MainMenuTitle;
	public Texture2D[] Levels;

	public float LevelButtonSizeCoeff = 1;
	public int LevelChooseColumns = 3;
	public int LevelChooseRows = 1;

	Texture2D LockedButton;
	protected Texture2D CloseButton;
	Texture2D MusicButtonOn;
	Texture2D SoundButtonOn;
	Texture2D MusicButtonOff;
	Texture2D SoundButtonOff;
	Texture2D BackButton;
	protected Texture2D OptionsButton;
	Texture2D LeftPlayPart;
	Texture2D RightOnePart;
	Texture2D RightTwoPart;
	Texture2D CenterPart;
	Texture2D WFButton;
	Texture2D BTButton;

	float levelButtonSizeX;
	float levelButtonSizeY;

	Rect titleScreen;
	Rect[] levelsRects;
	Rect loadingRect;
	Rect onePlayerRect;
	Rect twoPlayerRect;


	/// <summary>
	/// Awake runs before any Start, so Interface.BannerShow is set before the base InitRects reads
	/// it to place the banner.
	/// </summary>
	void Awake () {
		Interface.BannerShow = BannerShow;
		if(LockedLevels)
			InitProgress();	
		LoadSoundSettings();
	}

	public override void Init(){
		InitElements();
	}

	/// <summary>
	/// A missing key defaults to 1, so music and sound are on at first launch; only a stored 0
	/// turns them off.
	/// </summary>
	void LoadSoundSettings(){
		if(PlayerPrefs.GetInt("MusicPlayer", 1)==0)
			MusicPlayer.Enabled=false;
		else{
			MusicPlayer.Enabled=true;		
		}

		if(PlayerPrefs.GetInt("SoundPlayer", 1)==0)
			SoundPlayer.Enabled=false;
		else{
			SoundPlayer.Enabled=true;	
		}
	}

	void SaveSoundSettings(){
		if(SoundPlayer.Enabled)
			PlayerPrefs.SetInt("SoundPlayer",1);
		else{
			PlayerPrefs.SetInt("SoundPlayer",0);		
		}
		
		if(MusicPlayer.Enabled)
			PlayerPrefs.SetInt("MusicPlayer",1);
		else{
			PlayerPrefs.SetInt("MusicPlayer",0);		
		}
	}

	/// <summary>
	/// Hides the base Start but calls it first, because the shared rects and Init must exist before
	/// drawing. Textures load only after layout. Setting timeScale to 1 undoes any pause left over
	/// from an earlier scene.
	/// </summary>
	new void Start(){
		base.Start();
		Time.timeScale = 1f;
		Mode = InterfaceMode.MainMenu;
		Load();
	}


	void Load(){
		Banner = Interface.GetTexture("banner");
		LockedButton = Interface.GetTexture("LockedButton");
		CloseButton = Interface.GetTexture("CloseButton");
		MusicButtonOn = Interface.GetTexture("MusicButtonOn");
		SoundButtonOn = Interface.GetTexture("SoundButtonOn");
		MusicButtonOff = Interface.GetTexture("MusicButtonOff");
		SoundButtonOff = Interface.GetTexture("SoundButtonOff");
		BackButton = Interface.GetTexture("BackButton");
		OptionsButton = Interface.GetTexture("OptionsButton");
		LeftPlayPart = Interface.GetTexture("LeftPlayPart");
		RightOnePart = Interface.GetTexture("RightOnePart");
		RightTwoPart = Interface.GetTexture("RightTwoPart");
		CenterPart = Interface.GetTexture("CenterPart");
		WFButton = Interface.GetTexture("WFButton");
		BTButton = Interface.GetTexture("BTButton");
	}

	/// <summary>
	/// DrawLevelChoose reads "completed" as the highest unlocked level index, so seeding it with 0
	/// leaves only the first level open.
	/// </summary>
	void InitProgress(){
		if(!PlayerPrefs.HasKey("completed")){
			PlayerPrefs.SetInt("completed",0);
			PlayerPrefs.Save();
		}
	}



	void InitElements(){

		titleScreen = new Rect (Interface.defaultButtonSizeX/2,0,Screen.width-Interface.defaultButtonSizeX/2,Screen.height-Interface.defaultButtonSizeY*2);
		// Without multiplayer, the single Play button sits just below the centre. With it, Play
		// moves above the centre and the Multiplayer button goes a quarter button height below it.
		// twoPlayerRect is only assigned in the multiplayer branch.
		if(!Multiplayer)
			onePlayerRect = new Rect(Screen.width/2- Interface.defaultButtonSizeX*2,Screen.height/2+Interface.defaultButtonSizeY,Interface.defaultButtonSizeX*4,Interface.defaultButtonSizeY*1.5f);
		else{
			onePlayerRect = new Rect(Screen.width/2- Interface.defaultButtonSizeX*2,Screen.height/2-Interface.defaultButtonSizeY*1.25f,Interface.defaultButtonSizeX*4,Interface.defaultButtonSizeY*1.5f);
			twoPlayerRect = new Rect(Screen.width/2- Interface.defaultButtonSizeX*2.4f,onePlayerRect.y + onePlayerRect.height + Interface.defaultButtonSizeY*0.25f, Interface.defaultButtonSizeX*3.75f,Interface.defaultButtonSizeY*1.5f);
		}
		// The loading label is sized from the shorter screen side. Example: at 1280x720 it is 360
		// by 90 pixels, starting at x 460.
		float shortSide = Mathf.Min(Screen.width,Screen.height);
		float loadingWideRectSize = shortSide/2;
		float loadingRectSize = shortSide/8;
		loadingRect = new Rect(Screen.width/2-loadingWideRectSize/2,
		                       Screen.height*55/60 - loadingRectSize*1.5f-Interface.defaultButtonSizeY/2,
		                       loadingWideRectSize,
		                       loadingRectSize);
		InitLevelButtons();
	}

	/// <summary>
	/// True when exactly one of the two transports is on. With both on, the menu shows a choice
	/// screen instead of loading a scene directly.
	/// </summary>
	bool IsOneMultiplayerMode(){
		return  BTMultiplayer && !WFMultiplayer || !BTMultiplayer && WFMultiplayer;
	}

	/// <summary>
	/// Places level buttons row by row, with a pitch of the button size plus half a default button.
	/// Example: default 100x50 with 3 columns gives a pitch of 150, xPos = width/2 - 225, and level
	/// 4 lands at row 1, column 1. LevelChooseRows only centres the grid vertically; extra levels
	/// add rows below. An empty Levels array leaves levelsRects unassigned, and DrawLevelChoose
	/// then loops zero times.
	/// </summary>
	void InitLevelButtons(){
		if(Levels.Length >0){
			levelsRects = new Rect[Levels.Length];
			levelButtonSizeX = Interface.defaultButtonSizeX*LevelButtonSizeCoeff;
			levelButtonSizeY = Interface.defaultButtonSizeY*LevelButtonSizeCoeff;
			float xPos = Screen.width/2 - LevelChooseColumns*(levelButtonSizeX + Interface.defaultButtonSizeX/2)/2;
			float yPos = Screen.height/2 - LevelChooseRows*(levelButtonSizeY + Interface.defaultButtonSizeY/2)/2;
			
			for (int i = 0; i < Levels.Length; i++){
				int row = i/LevelChooseColumns;
				int column = i%LevelChooseColumns;
				
				float x = xPos + (levelButtonSizeX + Interface.defaultButtonSizeX/2)*column;
				float y = yPos + (levelButtonSizeY + Interface.defaultButtonSizeY/2)*row;
				
				levelsRects[i] = new Rect(x,y,levelButtonSizeX,levelButtonSizeY);
			}
		}
	}

	void DrawLoad(){
		ShadowLabel(loadingRect, Localizator.GetString("Loading..."));
	}

	/// <summary>
	/// fullScreen excludes the banner height, so the background leaves the banner strip visible.
	/// </summary>
	void DrawBackground(){
		if(MainMenuBackground != null)
			GUI.DrawTexture(fullScreen, MainMenuBackground);
		if(MainMenuTitle != null)
			GUI.DrawTexture(titleScreen, MainMenuTitle, ScaleMode.StretchToFill);
		
	}		
	
	
	public virtual void DrawStartMenu(){
		if(DrawButton("P")){
			if(LevelChange){
				Mode = InterfaceMode.LevelSelect;
			}
			else{
				Loader.LoadLevel(0);
			}
		}
		// With one transport, the press loads its scene at once; with both, it opens the choice
		// screen.
		if(Multiplayer)
			if(DrawButton("MP")){
				if(IsOneMultiplayerMode()){
					if(BTMultiplayer)
						Application.LoadLevel(BTMutliplayerScene);
					if(WFMultiplayer)
						Application.LoadLevel(WFMultiplayerScene);
				}
				else{
					SoundPlayer.PlaySound("click");
					Mode = InterfaceMode.MultiplayerSelect;
				}
			}
		// The quit button appears only on Android and in the Windows editor.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor){
			if(GUI.Button (rightTopButton, CloseButton, new GUIStyle())){
				Application.Quit();
			}
			
		}
		if(GUI.Button (leftTopButton, OptionsButton, new GUIStyle())){
			SoundPlayer.PlaySound("click");
			Mode = InterfaceMode.Settings;
		}		
	}

	/// <summary>
	/// Play gets a 1.5-width right part and Multiplayer a 2.5-width one. Play's label becomes
	/// "Single player" when multiplayer exists. An unknown tag draws nothing and returns false.
	/// </summary>
	bool DrawButton (String type){
		switch(type){
			case "P":
			return DrawPartedButton(onePlayerRect,
                                    LeftPlayPart, 
                                    RightOnePart,
                                    CenterPart,
                                    Multiplayer? Localizator.GetString("Single player"): Localizator.GetString("Play"),
                                    Interface.defaultButtonSizeX * 1.5f);

			case "MP":
			return DrawPartedButton(twoPlayerRect,
                                    LeftPlayPart, 
                                    RightTwoPart,
                                    CenterPart,
			                        Localizator.GetString("Multiplayer"),
                                    Interface.defaultButtonSizeX * 2.5f);
		}
		return false;
	}

	void DrawLevelChoose(){
		// GetInt returns 0 for a missing key. With LockedLevels and completed = 2, levels 0 to 2
		// load on click; level 3 onward shows LockedButton, and its click result is discarded.
		int completedLevel = PlayerPrefs.GetInt("completed");
		for (int i = 0; i < Levels.Length; i++) {
			if(LockedLevels){
				if(i<=completedLevel){
					if(GUI.Button(levelsRects[i],Levels[i],new GUIStyle())){
						Loader.LoadLevel(i);
					}
				}
				else
					GUI.Button(levelsRects[i],LockedButton,new GUIStyle());
			}
			else
				if(GUI.Button(levelsRects[i],Levels[i],new GUIStyle())){
					Loader.LoadLevel(i);
				}
			
		}
		if(GUI.Button(rightTopButton,BackButton,new GUIStyle())){
			SoundPlayer.PlaySound("click");
			Mode = InterfaceMode.MainMenu;
		}
	}

	/// <summary>
	/// Two buttons, each two default sizes square, sit either side of the centre: BT spans -2.25 to
	/// -0.25 button widths and WF spans 0.25 to 2.25, leaving a half-width gap.
	/// </summary>
	void DrawNetworkSelect(){
		if(BTMultiplayer)
			if(GUI.Button(new Rect(Screen.width/2- Interface.defaultButtonSizeX*2.25f,Screen.height/2- Interface.defaultButtonSizeY,
			                       Interface.defaultButtonSizeX*2,Interface.defaultButtonSizeY*2),BTButton,new GUIStyle())){
				Application.LoadLevel(BTMutliplayerScene);
			}
		if(WFMultiplayer)
			if(GUI.Button(new Rect(Screen.width/2+ Interface.defaultButtonSizeX*0.25f,Screen.height/2- Interface.defaultButtonSizeY,
			                       Interface.defaultButtonSizeX*2,Interface.defaultButtonSizeY*2),WFButton,new GUIStyle())){
				Application.LoadLevel(WFMultiplayerScene);
			}
		if(GUI.Button(rightTopButton,BackButton,new GUIStyle())){
			SoundPlayer.PlaySound("click");
			Mode = InterfaceMode.MainMenu;
		}
	}

	/// <summary>
	/// The click plays before the flag flips, so switching sound off still clicks but switching it
	/// on is silent. The music toggle also switches the main camera's audio component. Every change
	/// is saved at once.
	/// </summary>
	void DrawOptions(){
		if(GetMusicButton()){
			SoundPlayer.PlaySound("click");
			if(MusicPlayer.Enabled){
				MusicPlayer.Enabled = false;
				Camera.main.audio.enabled = false;
			}
			else{
				MusicPlayer.Enabled = true;
				Camera.main.audio.enabled = true;

			}
			SaveSoundSettings();
		}

		if(GetSoundButton()){
			SoundPlayer.PlaySound("click");
			if(SoundPlayer.Enabled){
				SoundPlayer.Enabled = false;
			}
			else{
				SoundPlayer.Enabled = true;
				
			}
			SaveSoundSettings();
		}

		if(GUI.Button(rightTopButton,BackButton,new GUIStyle())){
			SoundPlayer.PlaySound("click");
			Mode = InterfaceMode.MainMenu;
		}

	}

	void OnGUI(){
		base.OnGUI();
		DrawBackground();
		// While a scene loads, only the loading label is drawn, so no menu button can be pressed
		// again.
		if(Application.isLoadingLevel){
			DrawLoad();
		}
		else{
			switch(Mode){
			case InterfaceMode.MainMenu:
				DrawStartMenu();
				break;
			case InterfaceMode.MultiplayerSelect:
				DrawNetworkSelect();
				break;
			case InterfaceMode.Settings:
				DrawOptions();
				break;
			case InterfaceMode.LevelSelect:
				DrawLevelChoose();
				break;
			}
		}

		


		
	}

	/// <summary>
	/// The texture reflects the current state; the return value is whether the button was clicked
	/// in this GUI pass.
	/// </summary>
	bool GetSoundButton(){
		if(SoundPlayer.Enabled)
			return GUI.Button (centerRightButton, SoundButtonOn, new GUIStyle());
		else
			return GUI.Button(centerRightButton,	SoundButtonOff, new GUIStyle());	
	}

	bool GetMusicButton(){
		if(MusicPlayer.Enabled)
			return GUI.Button (centerLeftButton, MusicButtonOn, new GUIStyle());
		else
			return GUI.Button(centerLeftButton,	MusicButtonOff, new GUIStyle());
	}
	
	
}
