using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GiftTests : GameTest
{
	// A save whose owner already holds these track pieces (and the Pickup).
	void ownedGifts(params string[] names)
	{
		File.WriteAllText(savePath("score.xml"), "<data><score currentScore=\"0\" totalScore=\"0\" currentTask=\"1\" /><gifts>"
			+ string.Concat(names.Select(n => "<gift name=\"" + n + "\" />")) + "</gifts><cars><car name=\"Pickup\" /></cars></data>");
	}

	[Fact]
	public void addGiftHandsOutTheNextGiftAsTrackPieceOrCarQueuesAndSavesIt()
	{
		// Owning RampLeft .. ConveyorRight leaves RampRight, then the car Dragster, then KickerRight at the pool's head.
		ownedGifts("RampLeft", "Lane", "KickerLeft", "Farty", "ConveyorRight");
		ScoreData.loadData();
		ScoreData.panelGiftList.Clear();
		trackPieces("RampRight", "KickerRight");

		ScoreData.addGift();
		Assert.Equal(ScoreData.LastGiftType.collider, ScoreData.lastGiftType);
		ScoreData.addGift();
		Assert.Equal(ScoreData.LastGiftType.car, ScoreData.lastGiftType);

		Assert.Equal(new[] { "RampRight", "Dragster" }, ScoreData.panelGiftList.Select(g => g.name));
		// Saved: read back after a restart, and an owned gift is not handed out again.
		ScoreData.loadData();
		Assert.Contains("RampRight", ScoreData.data.gifts.Select(g => g.name));
		Assert.Equal(new[] { "Pickup", "Dragster" }, ScoreData.data.cars.Select(c => c.name));
		Assert.Equal(new[] { "RampRight", "Dragster" }, ScoreData.data.closedGifts.Select(g => g.name));
		Assert.Equal("KickerRight", GiftList.getItemName());
		noExceptions();
	}

	[Fact]
	public void anEmptyGiftPoolHandsOutNothing()
	{
		ScoreData.loadData();
		trackPieces();
		GiftList.itemPool.Clear();
		ScoreData.addGift();
		ScoreData.loadData();
		Assert.Empty(ScoreData.data.gifts);
		Assert.Equal(new[] { "Pickup" }, ScoreData.data.cars.Select(c => c.name));
		Assert.Empty(ScoreData.data.closedGifts);
		noExceptions();
	}

	[Theory]
	[InlineData(2, 1, 1)]		// below a total score of 3 the task stays
	[InlineData(3, 9, 10)]		// by 1 below 10
	[InlineData(3, 10, 15)]		// then by 5
	[InlineData(3, 100, 100)]	// capped at 100
	public void setCurrentTaskStepsByTheRule(int totalScore, int task, int next)
	{
		ScoreData.loadData();
		ScoreData.setTotalScore(totalScore);
		ScoreData.data.score.currentTask = task;
		Assert.Equal(next, ScoreData.setCurrentTask());
		Assert.Equal(next, ScoreData.data.score.currentTask);
		noExceptions();
	}
}
