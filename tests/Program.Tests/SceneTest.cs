using UnityEngine;

// A test on the whole scene as the game joins it: the start's scene builder and its taps.
public abstract class SceneTest : GameTest
{
	// The scene, built and run to the start page.
	protected static void start()
	{
		Example.build();
		frames(60);
	}

	// The start page, then the level overview through the start button.
	protected static void openLevelOverview()
	{
		start();
		Example.tap("StartButton");
	}

	// The overview's tile of a level.
	protected static LevelButton tile(string level)
	{
		foreach (Transform t in Main.levelPanel.contentPanel) {
			LevelButton button = t.GetComponent<LevelButton>();
			if (button && button.levelName == level) return button;
		}
		return null;
	}
}
