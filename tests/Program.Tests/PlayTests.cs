/*
 * Plays levels written straight into the first save slot. Each test writes the cars and pieces as
 * XML and opens the level through the start and the overview. It then drives with simulated
 * touches and calls contact handlers by reflection instead of waiting for physics. The checks
 * cover driving and turning, the engine sound, particle tilt, switching cars and drivers, tile
 * animation, stars and rows, a whole mission, and what blocks, switches and an octopus do to
 * score, colliders and the car.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Playing a level in the start: its touches and taps; stars and missions entered through the contact
// the engine would send.
public class PlayTests : SceneTest
{
	// The player's first level written as given, then opened from the overview.
	void openLevel(string cars, string items)
	{
		// The file is written after start(), which copies the starters, so it replaces the starter
		// copy before the overview loads it.
		start();
		File.WriteAllText(savePath("0000001.xml"), "<data fieldOfView=\"60\" editorFieldOfView=\"60\" protectedLevel=\"false\" scene=\"Scene01\"><cars>"
			+ cars + "</cars><grid>" + items + "</grid></data>");
		Example.tap("StartButton");
		Example.tap("0000001");
		frames(120);
	}

	/// <summary>
	/// yPos is fixed at 1 and direction at right; the bool is lowered to the XML form true/false.
	/// </summary>
	static string carAt(string name, int x, bool active) =>
		$"<car name=\"{name}\" xPos=\"{x}\" yPos=\"1\" direction=\"right\" rotation=\"0\" active=\"{active.ToString().ToLower()}\" />";

	static string item(string name, int x, int y, int tile = 0) =>
		$"<item name=\"{name}\" xPos=\"{x}\" yPos=\"{y}\" tile=\"{tile}\" tunnelID=\"0\" decoName=\"none\" />";

	static WheelVehicle car() => Main.touchManager.activeVehicle;

	// A touch held on a world point for the seconds, then lifted.
	static void touch(Vector3 world, float seconds)
	{
		// Screen point through the main camera, so the touch lands where the camera shows the
		// world point.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Example.touch("down", p.x, p.y);
		// 60 frames per second, truncated: 0.1 seconds gives 6 frames.
		frames((int)(seconds * 60));
		Example.touch("up");
	}

	// The contact message the engine sends the trigger's scripts when the other collider enters it
	// (or stays in it, or leaves it).
	static void contact(Component trigger, Collider2D other, string message = "OnTriggerEnter2D")
	{
		// Calls the named handler on every script of the trigger's object, public or not, passing
		// the other collider; the null check skips scripts without that handler.
		foreach (MonoBehaviour b in trigger.GetComponents<MonoBehaviour>())
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, new object[] { other });
	}

	// A new object under the parent, with the component.
	static T child<T>(string name, Component parent) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform);
		return g.AddComponent<T>();
	}

	[Fact]
	public void holdingASideDrivesTheCarThatWayOnItsPieceAndTheHintsSlideOut()
	{
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0) + item("Lane", 1, 0));
		Assert.True(Example.leftDriveButton.gameObject.activeSelf && Example.rightDriveButton.isActice);

		// A touch on the right drives with the front motor at -maxSpeed; one on the left turns the
		// car (scale x -1) and runs the rear motor at +maxSpeed.
		Example.touch("down", 1800, 1000);
		Assert.Equal(VehicleBase.State.drive, car().state);
		frames(60);
		Assert.Equal(-car().maxSpeed, car().frontWheelJoint.motor.motorSpeed);
		// After a second of driving, both hints are hidden.
		Assert.False(Example.leftDriveButton.gameObject.activeSelf || Example.rightDriveButton.isActice);
		Example.touch("up");
		Assert.Equal(VehicleBase.State.stopDrive, car().state);
		// Release stops the drive and switches the rear motor off.
		Assert.False(car().rearWheelJoint.useMotor);

		Example.touch("down", 200, 1000);
		frames(60);
		Assert.Equal("left", car().direction);
		Assert.Equal(-1, car().transform.localScale.x);
		Assert.Equal(car().maxSpeed, car().rearWheelJoint.motor.motorSpeed);
		// Turned round, its wheels are set under it (no solver moves them): both rays find the lane.
		Assert.Equal(2, car().wheels.Count);
		Assert.Equal(VehicleBase.Element.ground, car().element);
		Example.touch("up");
		noExceptions();
	}

	[Fact]
	public void releasedAfterADriveTheEngineSoundHandsOverToIdle()
	{
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0));
		Example.touch("down", 1800, 1000);
		// Three seconds of driving, then two seconds after release before the sound state is read.
		frames(180);
		Example.touch("up");
		frames(120);
		Assert.Equal(VehicleSoundEngine.State.idle, car().soundEngine.state);
		Assert.False(car().soundEngine.driveClip.sound.isPlaying);
		noExceptions();
	}

	[Fact]
	public void theFireTrucksHoseAndTheBuildersSandKeepTheirTilt()
	{
		openLevel(carAt("Firetruck", 3, true) + carAt("TruckBuilder", 27, false), item("Lane", 0, 0));
		Transform water = car().GetComponent<Firetruck>().animation.particle.transform;
		Transform sand = Main.grid.vehicles.First(v => v.vehicleName == "TruckBuilder").GetComponent<Buildertruck>().animation.particle.transform;
		// Both particles are tilted 30 degrees locally; ten frames later their world z is still
		// 30, to two decimals.
		water.localEulerAngles = sand.localEulerAngles = new Vector3(0, 0, 30);
		frames(10);
		Assert.Equal(30, water.eulerAngles.z, 2);
		Assert.Equal(30, sand.eulerAngles.z, 2);
	}

	[Fact]
	public void tappingAnotherCarMakesItTheActiveOneSavedInTheLevel()
	{
		openLevel(carAt("Pickup", 3, true) + carAt("Jeep", 27, false), item("Lane", 0, 0) + item("Lane", 4, 0));
		WheelVehicle jeep = Main.grid.vehicles.First(v => v.vehicleName == "Jeep");

		// A 0.1 second tap on the jeep, then half a second before the switch and the save are
		// checked.
		touch(jeep.transform.position, 0.1f);
		frames(30);
		Assert.Same(jeep, car());
		Assert.Equal(VehicleBase.State.stopDrive, jeep.state);
		XElement saved = XDocument.Load(savePath("0000001.xml")).Root.Element("cars");
		// Single throws unless exactly one saved car is active, so this also checks that there is
		// only one.
		Assert.Equal("Jeep", saved.Elements("car").Single(c => (string)c.Attribute("active") == "true").Attribute("name").Value);
		noExceptions();
	}

	[Fact]
	public void aDriverTappedInTheCarOverviewDrivesTheActiveCarAndIsSavedAsTheLevels()
	{
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0));
		Example.tap("EditModeButton");
		Example.tap("CarOverviewButton");
		Example.tap("Hinnerk");
		Driver driver = car().driver;
		Assert.Equal("Hinnerk", driver.skeletonAnimation.name);
		// Only the chosen driver's animation object is active.
		Assert.Equal(new[] { "Hinnerk" }, driver.animations.Where(a => a.gameObject.activeSelf).Select(a => a.name));
		Example.tap("EditorBackButton");
		// Leaving the editor writes the driver into the level file.
		Assert.Contains("driver=\"Hinnerk\"", File.ReadAllText(savePath("0000001.xml")));
		noExceptions();
	}

	[Fact]
	public void theAnimationButtonShowsTheStillTileAndThenOnlyTheAnimatedOneAgain()
	{
		// Tile 1 shows the second variant: index 1 is active and index 0 is hidden.
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0, 1));
		Tile lane = Main.grid.items.Single().GetComponent<Tile>();
		Assert.Equal(new[] { false, true }, lane.tileList.Select(t => t.activeSelf));

		// Each tap swaps which of the two is active.
		Example.tap("ToggleAnimationButton");
		Assert.Equal(new[] { true, false }, lane.tileList.Select(t => t.activeSelf));
		Example.tap("ToggleAnimationButton");
		Assert.Equal(new[] { false, true }, lane.tileList.Select(t => t.activeSelf));
		noExceptions();
	}

	[Fact]
	public void aStarCountsOnceAndTenComeBackWithOneMoreRow()
	{
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0));
		Star first = Main.grid.stars[0];

		// Two contacts with the same star count one point, save it to score.xml and hide the star.
		contact(first, car().bodyCollider);
		contact(first, car().bodyCollider);
		Assert.Equal(1, ScoreData.data.score.totalScore);
		Assert.Contains("totalScore=\"1\"", File.ReadAllText(savePath("score.xml")));
		Assert.False(first.image.activeSelf);

		// The other nine stars bring the total to 10.
		foreach (Star star in Main.grid.stars.Skip(1))
			contact(star, car().bodyCollider);
		Assert.Equal(10, ScoreData.data.score.totalScore);
		// Five seconds after the tenth star, a second row is open and every star shows again, so
		// the first one counts again: 11.
		frames(60 * 5);
		Assert.Equal(2, Main.grid.enableRows);
		Assert.All(Main.grid.stars, s => Assert.True(s.image.activeSelf));
		contact(first, car().bodyCollider);
		Assert.Equal(11, ScoreData.data.score.totalScore);
		noExceptions();
	}

	[Fact]
	public void aMissionRunsFromItsBaseThroughItsTargetsToReplayAndCloseAndTheLevelPlaysAgain()
	{
		// Five cans on row 1, at x 3 to 7.
		string cans = string.Concat(Enumerable.Range(3, 5).Select(x => item("Garbage", x, 1)));
		openLevel(carAt("Garbagetruck", 3, true), item("Lane", 0, 0) + item("MissionBase", 0, 1) + cans);
		MissionManager missions = Main.missionManager;
		MissionBase missionBase = Main.grid.items.Single(i => i.name == "MissionBase").missionBase;

		// Entering the base shows its start button; tapping it starts a five-target mission and
		// disables the base's collider.
		contact(missionBase, car().bodyCollider);
		Assert.True(missionBase.startButton.gameObject.activeSelf);
		touch(missionBase.startButton.transform.position, 0.1f);
		frames(60 * 3);
		Assert.Equal(UI.State.mission, UI.state);
		Assert.Equal(5, missions.missionLen);
		Assert.True(Example.missionCounter.gameObject.activeSelf && Example.missionMarker.gameObject.activeSelf);
		Assert.False(missionBase.coll.enabled);

		// Each target: the truck's picker enters the can, the event button throws it in.
		Collider2D picker = car().GetComponent<Garbagetruck>().pickerCollider;
		// The counter runs 5 down to 1, one can per pass: the picker's contact catches it, the
		// event button throws it, and three seconds pass before the next.
		for (int i = 5; i > 0; i--) {
			Assert.Equal(i.ToString(), Example.missionCounter.label.text);
			contact(missions.currentMissionItem.garbage, picker);
			Assert.True(missions.catchItem);
			Example.tap("MissionEventButton");
			frames(60 * 3);
		}
		Assert.True(Example.missionFinalPanel.gameObject.activeSelf);

		frames(60 * 2);
		// Replay starts again at five targets, with the first one active.
		Example.tap("ReplayMissionButton");
		Assert.Equal(UI.State.mission, UI.state);
		Assert.Equal(5, missions.currentSelection.Count);
		Assert.Equal("5", Example.missionCounter.label.text);
		Assert.True(missions.currentMissionItem.isActive);

		// Closed right after a target: the next target that was due is not shown.
		contact(missions.currentMissionItem.garbage, picker);
		Example.tap("MissionEventButton");
		Example.tap("CloseMissionButton");
		Assert.Equal(UI.State.level, UI.state);
		Assert.False(Example.missionCounter.gameObject.activeSelf);
		// Closing re-enables the base's collider; two seconds later no mission item is active, and
		// a touch drives again.
		Assert.True(missionBase.coll.enabled);
		frames(60 * 2);
		Assert.DoesNotContain(missions.currentSelection, i => i.isActive);
		Example.touch("down", 1800, 1000);
		Assert.Equal(VehicleBase.State.drive, car().state);
		Example.touch("up");
		noExceptions();
	}

	[Fact]
	public void aDeletedMissionBaseLeavesTheMissionManager()
	{
		openLevel(carAt("Pickup", 3, true), item("MissionBase", 0, 1));
		// Reads the private base list by reflection so that its shrinking can be seen.
		var bases = (List<MissionBase>)typeof(MissionManager).GetField("missionBases", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main.missionManager);
		Assert.Single(bases);
		Main.grid.items.Single().deleteItem();		// what a double tap in the editor calls
		Assert.Empty(bases);
		noExceptions();
	}

	[Fact]
	public void anUnbreakableBlockUnderAPieceThatIsNoBlockBreaksAndCountsAStar()
	{
		openLevel(carAt("Pickup", 3, true), item("Bricks", 0, 0) + item("Lane", 0, 1));
		ColliderItem bricks = Main.grid.items.Single(i => i.name == "Bricks"), lane = Main.grid.items.Single(i => i.name == "Lane");
		// The Block's fields are set while the object is inactive, with wall and lane as the same
		// new object, so they are in place when it wakes.
		bricks.gameObject.SetActive(false);
		Block block = bricks.gameObject.AddComponent<Block>();
		block.colliderItem = bricks;
		block.unbreakable = true;
		block.wall = block.lane = new GameObject("Wall");
		block.bottomRayHolder = bricks.rayHolder;
		bricks.gameObject.SetActive(true);
		// A ray of the block reaches into the cell above, where the lane's collider is.
		bricks.rayList[0].position = lane.transform.position;
		// The lane's drag collider is enabled so the ray can hit it; destroying the unbreakable
		// block then counts one star.
		lane.dragCollider.enabled = true;
		block.destroyBlock();
		Assert.Equal(1, ScoreData.data.score.totalScore);
		noExceptions();
	}

	[Fact]
	public void aSwitchTheActiveCarPassesLeavesAMissionItemOnItsPieceAlone()
	{
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0));
		ColliderItem lane = Main.grid.items.Single();
		// A trigger with a MissionItem sits on the lane; the switch sits under a Switches object
		// on the same lane.
		Collider2D target = child<BoxCollider2D>("Fire", lane);
		target.gameObject.AddComponent<MissionItem>();
		GameObject switches = new GameObject("Switches");
		switches.transform.SetParent(lane.transform);
		ColliderSwitch onOff = child<ColliderSwitch>("Switch", switches.transform);
		onOff.colliderItem = lane;
		onOff.on = onOff.off = true;
		// One frame lets the new components start.
		frames(1);
		// Off on entry, on on exit: the mission item's collider keeps what it had.
		contact(onOff, car().bodyCollider);
		// Entry doesn't turn the item off; after it is disabled by hand, exit doesn't turn it back
		// on.
		Assert.True(target.enabled);
		target.enabled = false;
		contact(onOff, car().bodyCollider, "OnTriggerExit2D");
		Assert.False(target.enabled);
		noExceptions();
	}

	[Fact]
	public void anOctopusThrowsACarThatLeftAndCameBackInOnce()
	{
		openLevel(carAt("Pickup", 3, true), item("Lane", 0, 0));
		GameObject o = new GameObject("Octopus");
		o.AddComponent<SkeletonAnimation>();
		o.AddComponent<MeshRenderer>();
		Octopus octopus = o.AddComponent<Octopus>();
		// Adds a WaterSplash object to the instance list before the octopus acts.
		Example.instances.itemList = Example.instances.itemList.Append(new GameObject("WaterSplash")).ToArray();
		// The car leaves mid-sequence and comes back at once; the engine sends stay while it is in.
		Collider2D body = car().bodyCollider;
		contact(octopus, body);
		contact(octopus, body, "OnTriggerExit2D");
		contact(octopus, body);
		// Four seconds of stay contacts, one per frame.
		for (int i = 0; i < 60 * 4; i++) {
			contact(octopus, body, "OnTriggerStay2D");
			frames(1);
		}
		// Thrown exactly once: the horizontal velocity is 40.
		Assert.Equal(40, car().body.velocity.x);
		noExceptions();
	}
}
