using System.IO;
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void musicLoopSettingIsSavedAndReadBack()
	{
		GlobalSettings.loadData();
		bool shipped = GlobalSettings.data.musicLoops;
		GlobalSettings.setMusicLoop(!shipped);
		GlobalSettings.data = null;
		GlobalSettings.loadData();
		Assert.Equal(!shipped, GlobalSettings.data.musicLoops);
		Assert.Contains("musicLoops=\"" + (!shipped).ToString().ToLower() + "\"", File.ReadAllText(savePath("globalSettings.xml")));
	}
}
