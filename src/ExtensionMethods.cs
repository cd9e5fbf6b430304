using System.Collections.Generic;
using UnityEngine;

internal static class ExtensionMethods {
    /// <summary>
    /// Returns only direct children, in transform order. The result is empty when there are none.
    /// </summary>
    public static List<GameObject> GetChildren(this GameObject go) {
        List<GameObject> list = new List<GameObject>();
        foreach (Transform item in go.transform) {
            list.Add(item.gameObject);
        }
        return list;
    }
}
