/*
 * Makes this button close the linked bundle preview panel when pressed.
 */
using UnityEngine;

public class CloseBundlePreviewButton : ButtonBase
{
    public BundlePreviewPanel bundlePreviewPanel;

    void Start()
    {
        callback = bundlePreviewPanel.closePanel;
    }

}
