/*
 * Shows one GameObject from tileList at a time, chosen directly or at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour {
    public int rate;
    public List<GameObject> tileList = new List<GameObject>();
    public int seletedID = -1;
    private GameObject currentTile;
    public void setRandomTile() {
        // The upper bound is exclusive, so with 3 tiles and rate 2 the index is 0 to 4, and 3 or 4
        // fall back to 0. Raising rate biases the pick toward tile 0.
        int index = Random.Range(0, tileList.Count + rate);
        if (index > tileList.Count - 1) {
            index = 0;
        }
        setTile(index);
    }

    public void setTile(int id) {
        foreach (GameObject tile in tileList) {
            tile.SetActive(false);
        }
        currentTile = tileList[id];
        currentTile.SetActive(true);
        seletedID = id;
    }

    public void toggleAnim(bool enable) {
        // This applies only when tile 1 is selected: enabling shows it and hides tile 0, and
        // disabling does the reverse.
        if (enable && seletedID == 1) {
            currentTile.SetActive(true);
            tileList[0].SetActive(false);
        } else if (!enable && seletedID == 1) {
            currentTile.SetActive(false);
            tileList[0].SetActive(true);
        }
    }
}
