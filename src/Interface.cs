/*
 * Holds the shared button and banner sizes, which Reinit derives from the screen's shorter side,
 * and loads interface pictures from Resources/Interface; at 800x480 a button is 480/7 ≈ 68.57 and
 * a shown banner 800 by 60.
 */
using UnityEngine;

public static class Interface {
	public static bool BannerShow = false;

	public static float defaultButtonSizeX;
	public static float defaultButtonSizeY;
	public static float bannerSizeX;
	public static float bannerSizeY;

	public static Texture2D GetTexture(string name){
		return (Texture2D)Resources.Load("Interface/" + name);
	}

	public static void Reinit(){
		float shortSide = Mathf.Min(Screen.width, Screen.height);
		defaultButtonSizeX = shortSide/7; //seven buttons side by side in the main menu
		defaultButtonSizeY = defaultButtonSizeX;
		if(BannerShow){
			bannerSizeX = Screen.width;
			bannerSizeY = shortSide/8;
		}
		else{
			bannerSizeX = 0;
			bannerSizeY = 0;
		}
	}
}
