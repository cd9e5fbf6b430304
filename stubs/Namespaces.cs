// Stand-in for parts of the Unity engine and its plug-ins: namespaces that scripts import with
// `using` but take nothing from. A namespace exists in another assembly only if it holds a public
// type, so each gets one empty placeholder; they only let the scripts' `using` lines compile.

namespace UnityEngine.Events
{
	public static class EventsNamespacePlaceholder { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManagementNamespacePlaceholder { }
}

namespace Spine.Unity.Examples
{
	public static class SpineExamplesNamespacePlaceholder { }
}

namespace PLAYTOOLS
{
	public static class PlaytoolsNamespacePlaceholder { }
}
