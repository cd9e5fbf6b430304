// The start, continued: the level scene: what opening, playing and saving a level reads.
using UnityEngine;

public static partial class Example {

	static void buildLevel() {
	}
}
