/*
 * Drives the built scene from the intro through the start page with the shared scene helpers and
 * checks what each screen leaves behind. The intro hands over to the game camera and the start
 * page's buttons. A more-apps tap without a server falls back to the start page. Five copies of
 * the first level fill a second overview page, which the arrows reach and leave.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class IntroTests : SceneTest
{
	/// <summary>
	/// GameObject.Find returns only active objects, so false also covers a hidden object; the
	/// result becomes a bool through Unity's existence check.
	/// </summary>
	static bool shown(string name) => GameObject.Find(name);

	// The start page with its more-apps and full-version buttons.
	static void assertStartPage()
	{
		Assert.Equal(UI.State.startpage, UI.state);
		Assert.True(shown("StartButton") && shown("MoreAppsButton") && shown("OpenIAPButton"));
	}

	[Fact]
	public void introLoadsTheGameSceneAndHandsOverToTheStartPage()
	{
		Example.buildIntro();
		frames(60 * 5);
		Assert.False(shown("Intro"));
		Assert.False(shown("IntroCamera"));
		Assert.Same(Main.currentCamera, Camera.main);
		Assert.NotNull(BundleSettings.data);
		assertStartPage();
		noExceptions();
	}

	[Fact]
	public void moreAppsWithNoServerComesBackToTheStartPage()
	{
		start();
		Example.tap("MoreAppsButton");
		Assert.False(shown("MoreAppsButton"));
		// The page's load fails in the background, in real time.
		for (int i = 0; i < 2500 && !shown("MoreAppsButton"); i++) {
			Host.frame();
			Thread.Sleep(10);
		}
		frames(60);
		assertStartPage();
		Assert.False(shown("WebView"));
		Assert.Empty(Host.log);
	}

	[Fact]
	public void sevenLevelsArePagedWithTheArrows()
	{
		start();
		// Copies level 1 as levels 3 to 7, which with level 2 makes seven levels; Host.reset then
		// lets the overview read the folder again.
		for (int i = 3; i <= 7; i++) {
			File.Copy(savePath("0000001.xml"), savePath("000000" + i + ".xml"));
			File.Copy(savePath("0000001_Texture.jpg"), savePath("000000" + i + "_Texture.jpg"));
		}
		Host.reset();
		openLevelOverview();
		float width = Utils.getScreenSize().x;
		Assert.False(shown("ArrowLeft"));

		Example.tap("ArrowRight");
		Assert.Equal(1, Main.levelPanel.naviDots.currentDotID);
		Assert.Equal(-width, Main.levelPanel.contentPanel.position.x, 2);
		Assert.False(shown("ArrowRight"));

		Example.tap("ArrowLeft");
		Assert.Equal(0, Main.levelPanel.naviDots.currentDotID);
		Assert.Equal(0, Main.levelPanel.contentPanel.position.x, 2);
		Assert.True(shown("ArrowRight"));
		noExceptions();
	}
}
