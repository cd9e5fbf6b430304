// The start, continued: what playing a level reads beyond the level scene: the driver panel, animations, missions.
using UnityEngine;

public static partial class Example {

	static void buildPlay() {
	}
}
