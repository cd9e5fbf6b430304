/*
 * Taps the loop button twice in the overview. Each tap flips musicLoops and writes it to
 * globalSettings.xml, and after the first tap the atmosphere audio is still playing.
 */
using System.IO;
using Xunit;

public class SettingsTests : SceneTest
{
	[Fact]
	public void loopButtonSwitchesTheMusicLoopsAndSavesTheSetting()
	{
		openLevelOverview();
		Assert.True(GlobalSettings.data.musicLoops);
		Example.tap("LoopButton");
		Assert.False(GlobalSettings.data.musicLoops);
		Assert.Contains("musicLoops=\"false\"", File.ReadAllText(savePath("globalSettings.xml")));
		Assert.True(UI.instance.atmo.audioSource.isPlaying);

		Example.tap("LoopButton");
		Assert.True(GlobalSettings.data.musicLoops);
		Assert.Contains("musicLoops=\"true\"", File.ReadAllText(savePath("globalSettings.xml")));
		noExceptions();
	}
}
