/*
 * Base for GUI screens. It computes shared screen-relative rects and text styles from Interface's
 * sizes and the resolution, draws the optional banner, and offers shadowed labels, three-part
 * buttons and touch-aware buttons. Start runs ParentInit and then the virtual Init, so subclasses
 * build their layout on the shared rects; Update repeats both when the resolution changes. Touch
 * positions have a bottom-left origin while GUI rects use top-left, so the touch helpers flip Y
 * against Screen.height.
 */
using UnityEngine;

[RequireComponent(typeof(MusicPlayer), typeof(SoundPlayer), typeof(AudioSource))]

public class ParentInterface : MonoBehaviour {

	public InterfaceMode Mode;

	protected Rect bannerRect;
	protected Rect fullScreen;
	protected GUIStyle TextStyle;
	protected GUIStyle ShadowTextStyle;

	protected Rect centerButton;
	protected Rect centerLeftButton;
	protected Rect centerRightButton;
	protected Rect leftTopButton;
	protected Rect rightTopButton;
	protected Rect leftBottomButton;
	protected Rect rightBottomButton;
		
	protected Rect centerTextRect;
	protected Rect leftTextRect;
	protected Rect topTextRect;

	public string LeftUpText;
	public string CenterText;

	protected Texture2D Banner;

	Rect lastScreen;
	
	/// <summary>
	/// Set to true here, which turns on the resolution check in Start and Update.
	/// </summary>
	bool DebugMode = true;

	/// <summary>
	/// Font size is the shorter screen side divided by this: 720 / 12 gives 60.
	/// </summary>
	protected float FontCoeff =12;

	protected Color ShadowColor = Color.black;
	/// <summary>
	/// A fraction of screen size: at 1280x720 the shadow sits 3.84 pixels right and 2.16 pixels
	/// down.
	/// </summary>
	protected float ShadowShift = 0.003f;

	/// <summary>
	/// Protected so a subclass Start can call it. ParentInit must come before Init because Init
	/// reads the shared rects.
	/// </summary>
	protected void Start(){
		ParentInit();
		Init();
		if(DebugMode){//for multiple aspects
			lastScreen = new Rect(0,0,Screen.width,Screen.height);
		}
	}

	protected void OnGUI(){
			if(Interface.BannerShow)
				GUI.DrawTexture(bannerRect, Banner, ScaleMode.StretchToFill);
	}




	/// <summary>
	/// On a resolution change, layout and styles are rebuilt. lastScreen is updated afterwards, so
	/// this happens once per change.
	/// </summary>
	void Update(){
		if(DebugMode){//for multiple aspects
			if(Screen.width != lastScreen.width || Screen.height != lastScreen.height){
				ParentInit();
				Init();
				lastScreen = new Rect(0,0,Screen.width,Screen.height);
			}
		}
	}

	/// <summary>
	/// Interface.Reinit runs before rects and styles are built, since both use Interface's sizes.
	/// </summary>
	void ParentInit(){
		Interface.Reinit();
		InitRects();
		InitStyles();
	}

	public virtual void Init(){} //for inherit

	/// <summary>
	/// bannerRect is only set when the banner is shown. Side buttons sit one button plus a
	/// half-button gap from the centre: with width 1000 and button 100, the centre is at x 450,
	/// left at 300 and right at 600.
	/// </summary>
	void InitRects(){
		if(Interface.BannerShow)
			bannerRect = new Rect(0,Screen.height-Interface.bannerSizeY, Interface.bannerSizeX, Interface.bannerSizeY);

		fullScreen = new Rect(0,0,Screen.width,Screen.height-Interface.bannerSizeY);

		centerButton = new Rect(Screen.width/2-Interface.defaultButtonSizeX/2,Screen.height/2-Interface.defaultButtonSizeY/2,
		                        Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);
		centerLeftButton = new Rect(
			centerButton.x - Interface.defaultButtonSizeX - Interface.defaultButtonSizeX/2,
			centerButton.y,
			Interface.defaultButtonSizeX,
			Interface.defaultButtonSizeY);
		centerRightButton = new Rect(
			centerButton.x + centerButton.width + Interface.defaultButtonSizeX/2,
			centerButton.y,
			Interface.defaultButtonSizeX,
			Interface.defaultButtonSizeY);
		leftTopButton = new Rect(10,10,
		                                     Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);
		rightTopButton = new Rect(Screen.width-Interface.defaultButtonSizeX-10,10,
		                                     Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);

		
		centerTextRect = new Rect(0,Screen.height/2-Interface.defaultButtonSizeY*2.25f,
		                            Screen.width,Interface.defaultButtonSizeY*2);
		leftTextRect = new Rect(Interface.defaultButtonSizeX/8,Interface.defaultButtonSizeY/8,
		                          Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);
		topTextRect = new Rect(Screen.width/2-Interface.defaultButtonSizeX/8,Interface.defaultButtonSizeY/8,
		                         Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);

		leftBottomButton = new Rect(10,fullScreen.height-Interface.defaultButtonSizeX-10,
		                                     Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);
		rightBottomButton = new Rect(fullScreen.width-Interface.defaultButtonSizeX-10,fullScreen.height-Interface.defaultButtonSizeX-10,
		                                     Interface.defaultButtonSizeX,Interface.defaultButtonSizeY);
	}

	void InitStyles(){
		float shortSide = Mathf.Min(Screen.width,Screen.height);

		TextStyle = new GUIStyle();
		TextStyle.normal.textColor = new Color(0.5372549f,0.36078431372549016f,0.10588235294117647f);
		TextStyle.fontStyle = FontStyle.Bold;
		TextStyle.alignment = TextAnchor.MiddleCenter;
        TextStyle.fontSize = (int) (shortSide / FontCoeff);

		ShadowTextStyle = new GUIStyle();
		ShadowTextStyle.fontStyle = FontStyle.Bold;
		ShadowTextStyle.alignment = TextAnchor.MiddleCenter;
        ShadowTextStyle.fontSize = (int) (shortSide / FontCoeff);
        ShadowTextStyle.normal.textColor = ShadowColor;
	}

    public Rect GetShadowRect(Rect rect) {
        return new Rect(rect.x + ShadowShift * Screen.width, rect.y + ShadowShift * Screen.height, rect.width, rect.height);
    }

    /// <summary>
    /// The shadow is drawn first so the main text paints over it.
    /// </summary>
    public void ShadowLabel(Rect rect, string text) {
        GUI.Label(GetShadowRect(rect), text, ShadowTextStyle);
        GUI.Label(rect, text, TextStyle);
    }

    /// <summary>
    /// centerRect is only the middle part: the left part sits 1.5 default widths to its left and
    /// the right part rightWidth to its right. One invisible button covers all three. Example:
    /// button 100, centre x 300 width 400, rightWidth 150 gives a hit area from x 150 to 850.
    /// </summary>
    public bool DrawPartedButton(Rect centerRect, Texture2D leftPart, Texture2D rightPart, Texture2D centerPart, string text, float rightWidth)
    {
    	GUI.DrawTexture(new Rect(centerRect.x - Interface.defaultButtonSizeX*1.5f, centerRect.y, Interface.defaultButtonSizeX*1.5f, centerRect.height), leftPart);
		GUI.DrawTexture(new Rect(centerRect.x + centerRect.width, centerRect.y, rightWidth, centerRect.height), rightPart);
		GUI.DrawTexture(centerRect, centerPart);
		ShadowLabel(centerRect, text);

    	Rect all = new Rect(centerRect.x - Interface.defaultButtonSizeX*1.5f,
							centerRect.y,
							centerRect.width + Interface.defaultButtonSizeX*1.5f + rightWidth,
							centerRect.height);

		return GUI.Button(all, string.Empty, new GUIStyle());
    }

	/// <summary>
	/// Flips Y between bottom-origin input and top-origin GUI coordinates; Abs keeps points above
	/// the top non-negative.
	/// </summary>
	public static Vector2 ConvertCoords(Vector2 source){
		return new Vector2(source.x,Mathf.Abs(Screen.height-source.y));
	}

	public static Vector2 GetMouseCoords(){
		return ConvertCoords(Input.mousePosition);
	}

	public bool OnBanner(){
		return bannerRect.Contains(GetMouseCoords());
	}

	/// <summary>
	/// Case-sensitive substring match on names, scanning every loaded GameObject on each call.
	/// </summary>
	bool FindObject(string subname){
		foreach(GameObject o in FindObjectsOfType(typeof(GameObject)))
			if(o.name.Contains(subname))
				return true;
		return false;
	}

	/// <summary>
	/// Returns the first GameObject whose name contains subname, or null.
	/// </summary>
	Object GetObject(string subname){
		foreach(GameObject o in FindObjectsOfType(typeof(GameObject)))
			if(o.name.Contains(subname))
				return o;
		return null;

	}

	/// <summary>
	/// GUI.RepeatButton covers a held mouse. Touches are tested against the rect flipped to bottom
	/// origin: with height 720, y 10 and height 100, touch y must be 610 to 710.
	/// </summary>
	protected bool RepeatButton(Rect rect,Texture2D texture){ //button. Damned unity...
		if(GUI.RepeatButton(rect,texture,new GUIStyle())){ //for unity Editor
			return true;
		}

		foreach(Touch t in Input.touches)
			if(t.position.x>=rect.x)
				if(t.position.x<=rect.x+rect.width)
					if(t.position.y >= Screen.height-rect.y-rect.height)
						if(t.position.y <= Screen.height-rect.y)
							return true;
		return false;

	}

	/// <summary>
	/// With onEnd, the first touch inside the rect decides, returning true only if it ended or was
	/// cancelled; later touches are not checked. Without touches, an invisible GUI.Button handles
	/// mouse clicks.
	/// </summary>
	protected bool Button(Rect rect, Texture2D texture, bool onEnd = false){//player's button
		GUI.DrawTexture(rect,texture);
		foreach(Touch t in Input.touches)
			if(t.position.x>=rect.x)
				if(t.position.x<=rect.x+rect.width)
					if(t.position.y >= Screen.height-rect.y-rect.height)
						if(t.position.y <= Screen.height-rect.y){
							if(onEnd){
								return t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
							}
							else
								return true;
						}
		return GUI.Button(rect,string.Empty,new GUIStyle());

	}

}
