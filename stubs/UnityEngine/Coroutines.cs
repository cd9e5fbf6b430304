// Stand-in for the Unity engine (not the real engine): what a coroutine yields. YieldInstruction,
// Coroutine, WaitForEndOfFrame, AsyncOperation (a scene load's is done once its
// builder has run, others at once), and WWW, which downloads its url with HttpClient on a background
// task; a coroutine that yields it waits until done.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, atEnd;
		internal int frame;			// the frame of the last yield
		internal WWW waitFor;

		internal Coroutine() { }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation(bool done) { isDone = done; }

		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0f;
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = Task.Run(() => client.GetByteArrayAsync(url));
		}

		internal bool isDone => download.IsCompleted;

		bool ok => download.IsCompletedSuccessfully;

		// Null while loading and after a success.
		public string error
		{
			get
			{
				if (!download.IsCompleted || ok) return null;
				Exception e = download.Exception?.GetBaseException();
				return e == null ? "cancelled" : e.Message;
			}
		}

		public string text => ok ? Encoding.UTF8.GetString(download.Result).TrimStart('\uFEFF') : "";

		// A new texture of the downloaded image; null when there is none.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(1, 1);
				return ok && t.LoadImage(download.Result) ? t : null;
			}
		}
	}
}
