/*
 * Turns groups of 2D colliders on or off at once: toggleCollider enables every collider in
 * activeCollider, then disables every one in inactiveCollider, logging each.
 */
using UnityEngine;
using System.Collections.Generic;
public class ColliderGate : MonoBehaviour
{
    public List<Collider2D> activeCollider = new List<Collider2D>();
    public List<Collider2D> inactiveCollider = new List<Collider2D>();
    public void toggleCollider(){
        for (int i = 0; i < activeCollider.Count; i++) {
            var collider = activeCollider[i];
            collider.enabled = true;
            print("activeCollider" + collider);
        }
        // Runs after the enabling loop, so a collider listed in both lists ends disabled.
        for (int i = 0; i < inactiveCollider.Count; i++) {
            var collider = inactiveCollider[i];
            collider.enabled = false;
            print("inactiveCollider" + collider);
        }
    }
}
