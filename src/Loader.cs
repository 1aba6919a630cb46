using UnityEngine;

public static class Loader {
	public static void LoadLevel(int level){ //level 0 is scene 1: scene 0 is the main menu
		// Level 2 asks for scene 3 and loads it asynchronously.
		Application.LoadLevelAsync(level + 1);
	}
}
