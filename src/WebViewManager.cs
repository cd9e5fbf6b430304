/*
 * Shows a web page of more apps in a UniWebView. openMoreApps queues loadMoreApps on the progress
 * bar, which calls loadPage. loadPage reuses or creates a GameObject named WebView, replaces the
 * static webView component, hooks the load, message and insets callbacks, and loads a URL with a
 * fresh GUID as its id. On success the start page is hidden and the view is shown. On failure the
 * view is destroyed and the in-app more-apps UI is shown instead. A close message from the page
 * destroys the view and resets the start page.
 */
using UnityEngine;
using System;

public class WebViewManager : MonoBehaviour {

    static UniWebView webView;

    public static void openMoreApps()
    {
        if(!BundleSettings.unlocked)
        {
            UI.instance.openIPAButton.hideButton();
        }
        Progressbar.add(loadMoreApps, null, null, true);
        
    }

    public static void loadMoreApps()
    {

        loadPage();
    }

    public static void onMoreAppsComplete()
    {
        Main.hideStartPage();
        Progressbar.fadeOut();
    }


    public static void loadPage(){
        GameObject go = GameObject.Find("WebView");
        if (go == null) {
            go = new GameObject("WebView");
        } else {
            Destroy(webView);
            webView = null;
        }

        webView = go.AddComponent<UniWebView>();
        webView.SetUseWideViewPort(true);
        webView.immersiveMode = true;
        webView.zoomEnable = true;
        webView.CleanCache();
        webView.OnLoadComplete += OnLoadComplete;
        webView.OnReceivedMessage += OnReceivedMessage;
        webView.InsetsForScreenOreitation += InsetsForScreenOrientation;
        // A new GUID on each load gives every request a unique query string.
        string guid = System.Guid.NewGuid().ToString();
        webView.url = "http://www.moreapps.example/MoreApps/index.html?id=" + guid;

        webView.Load();
    }

    static void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if(message.path == "close")
        {
            Destroy(webView.gameObject);
            webView = null;
            Main.resetStartPage();
        }
    }


    static void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        if (success) {
            Progressbar.stopFakeLoading();
            onMoreAppsComplete();
            showWebView();                   
        } else {
            Progressbar.stopFakeLoading();
            Destroy(webView.gameObject);
            webView = null;
            Progressbar.openPinhole();
            Main.resetIPAButton();
            UI.showMoreApps();
        }
    }

    public static void showWebView()
    {
        // Unity treats a destroyed component as false, so a view that no longer exists falls back
        // to the in-app more-apps UI.
        if (webView)
        {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        } else {
            UI.showMoreApps();
        }
    }

 
    static UniWebView CreateWebView() {
        GameObject go = GameObject.Find("WebView");
        if (go == null) {
            go = new GameObject("WebView");
        }
        UniWebView wv = go.AddComponent<UniWebView>();
        wv.toolBarShow = false;

        return wv;
    }

    /// <summary>
    /// Returns zero insets in both orientations, so the view fills the screen.
    /// </summary>
    static UniWebViewEdgeInsets InsetsForScreenOrientation(UniWebView webView, UniWebViewOrientation orientation) {
        if (orientation == UniWebViewOrientation.Portrait) {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
        return new UniWebViewEdgeInsets(0, 0, 0, 0);
    }
}
