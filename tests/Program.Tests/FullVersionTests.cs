/*
 * Drives the full-version screen from the start page. PurchaseButton opens a parental gate that
 * asks for the sum of an addition, and the sum is entered by tapping Num0 to Num9. The tests then
 * check BundleSettings.unlocked, the text BundleSettings wrote to DebugLabel, and the saved
 * bundleSettings.xml. StoreStandIn.approvePurchases decides whether the store approves the
 * purchase.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class FullVersionTests : SceneTest
{
	static ParentalGate gate => UI.instance.bundlePreviewPanel.parentalGate;

	// What BundleSettings reported of the store's answers.
	static string debugLabel => GameObject.Find("DebugLabel").GetComponent<Text>().text;

	static string savedBundle => File.ReadAllText(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"));

	// The full-version screen from the start page, then its parental gate.
	static void openGate()
	{
		start();
		Example.tap("OpenIAPButton");
		Example.tap("PurchaseButton");
	}

	// The sum of a task "a + b =".
	static int answerOf(string task) => int.Parse(task.Split(' ')[0]) + int.Parse(task.Split(' ')[2]);

	// The gate's sum plus an amount, tapped on the number pad.
	static void answer(int plus)
	{
		// A sum of 12 with plus 0 taps Num1, then Num2.
		foreach (char digit in (answerOf(gate.taskLabel.text) + plus).ToString())
			Example.tap("Num" + digit);
	}

	[Fact]
	public void theGateTakesTheSumAndTheUnpaidPurchaseKeepsTheFullVersionLocked()
	{
		openGate();
		Assert.Equal(UI.State.iap, UI.state);
		Assert.False(BundleSettings.unlocked);
		answer(0);
		Assert.False(gate.gameObject.activeInHierarchy);
		Assert.Contains("Purchasing product asychronously: '" + BundleSettings.productID + "'", debugLabel);
		Assert.False(BundleSettings.unlocked);
		Assert.False(BundleSettings.loadingIndicator);
		Assert.Contains("unlocked=\"false\"", savedBundle);
		noExceptions();
	}

	[Fact]
	public void aLeadingZeroIsNotTakenAsTheTensDigit()
	{
		openGate();
		string sum;
		// New tasks are drawn until the sum is a multiple of 10, so that a leading zero can be
		// tapped.
		do {
			gate.setCase();
			sum = gate.taskLabel.text;
		} while (answerOf(sum) % 10 != 0);
		Example.tap("Num0");
		Example.tap("Num" + answerOf(sum) / 10);		// "02" for 20, "03" for 30
		frames(30);
		Assert.Equal("__", gate.resultLabel.text);		// a new sum
		Assert.DoesNotContain("Purchasing", debugLabel);
		noExceptions();
	}

	[Fact]
	public void aPurchaseTheStoreApprovesUnlocksTheFullVersionAndSavesIt()
	{
		openGate();
		// Without this flag the store leaves the purchase unpaid, as in the first test.
		StoreStandIn.approvePurchases = true;
		answer(0);
		Assert.True(BundleSettings.unlocked);
		Assert.Contains("unlocked=\"true\"", savedBundle);
		Assert.False(UI.instance.iapHolder);		// the purchase screen is gone
		Assert.Equal(UI.State.startpage, UI.state);
		noExceptions();

		// A fresh start must read the unlock back from the saved file.
		Host.reset();
		start();
		Assert.True(BundleSettings.unlocked);
	}

	[Fact]
	public void restoreFindsNothingAndCloseReturnsToTheOverview()
	{
		openLevelOverview();
		Example.tap("OpenIAPButton");
		Example.tap("RestoreButton");
		Assert.Contains("RestorePurchases continuing: False", debugLabel);
		Assert.False(BundleSettings.unlocked);
		Assert.False(BundleSettings.loadingIndicator);

		Example.tap("CloseButton");
		Assert.Equal(UI.State.levelOverview, UI.state);
		Assert.False(UI.instance.bundlePreviewPanel.gameObject.activeInHierarchy);
		noExceptions();
	}
}
