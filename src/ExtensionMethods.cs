/*
 * Collects the direct children of a GameObject's transform into a new list, in transform order;
 * grandchildren are not included.
 */
using System.Collections.Generic;
using UnityEngine;

internal static class ExtensionMethods {
    public static List<GameObject> GetChildren(this GameObject go) {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in go.transform) {
            children.Add(child.gameObject);
        }
        return children;
    }
}
