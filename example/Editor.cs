// The start, continued: the editor's scene objects: its panels, item buttons, zoom and overview.
using UnityEngine;

public static partial class Example {

	static void buildEditor() {
	}
}
