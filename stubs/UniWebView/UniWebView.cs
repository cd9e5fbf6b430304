// Stand-in for the UniWebView 2 web view plug-in (global namespace); not the real plug-in.
// There is no view to draw. Load fetches the url with HttpClient in the background and raises
// OnLoadComplete with what came back, on the engine's frame loop (from a Host tick), never from
// another thread; HttpClient follows the usual proxy settings (http_proxy). The other settings are kept
// as state, but SetUseWideViewPort keeps nothing. For the host: receiveMessage raises OnReceivedMessage
// as a page would with a "uniwebview://..." link, and shown tells whether Show has been called.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public string url;
	public bool toolBarShow;
	public bool immersiveMode { get; set; }
	public bool zoomEnable { get; set; }

	/// <summary>True once Show has been called.</summary>
	public bool shown { get; private set; }

	static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

	// Finished loads, waiting for the next frame. A reset drops the loads of earlier tests.
	static readonly ConcurrentQueue<Action> finished = new ConcurrentQueue<Action>();
	static int generation;

	static UniWebView()
	{
		Host.tick += deliver;
		Host.onReset += () =>
		{
			generation++;
			Action a;
			while (finished.TryDequeue(out a))
			{
			}
		};
	}

	static void deliver()
	{
		Action a;
		while (finished.TryDequeue(out a))
			a();
	}

	public void SetUseWideViewPort(bool use)
	{
	}

	/// <summary>Nothing is cached here: every Load fetches the page again.</summary>
	public void CleanCache()
	{
	}

	public void Load()
	{
		string target = url;
		int loadGeneration = generation;
		Task.Run(async () =>
		{
			bool success;
			string error;
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(target))
				{
					success = response.IsSuccessStatusCode;
					error = success ? "" : (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				success = false;
				error = e.Message;
			}
			finished.Enqueue(() =>
			{
				// A view destroyed meanwhile, or one from before a reset, hears nothing.
				if (loadGeneration == generation && this && OnLoadComplete != null)
					OnLoadComplete(this, success, error);
			});
		});
	}

	public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		shown = true;
		if (finishAction != null)
			finishAction();
	}

	/// <summary>For the host: a message from the page, such as "uniwebview://close?key=value".</summary>
	public void receiveMessage(string rawMessage)
	{
		if (OnReceivedMessage != null)
			OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
	}
}

// There is no view to place, so the insets are not kept.
public class UniWebViewEdgeInsets
{
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
	}
}

/// <summary>A "scheme://path?key=value&..." message from a page; only its path is read.</summary>
public struct UniWebViewMessage
{
	internal UniWebViewMessage(string rawMessage)
	{
		string rest = rawMessage ?? "";
		int schemeEnd = rest.IndexOf("://", StringComparison.Ordinal);
		if (schemeEnd >= 0)
			rest = rest.Substring(schemeEnd + 3);
		int query = rest.IndexOf('?');
		path = Uri.UnescapeDataString(query >= 0 ? rest.Substring(0, query) : rest);
	}

	public string path { get; private set; }
}

public enum UniWebViewOrientation
{
	Portrait,
}

public enum UniWebViewTransitionEdge
{
	None,
}
