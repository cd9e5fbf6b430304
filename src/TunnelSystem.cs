/*
 * Static registry of tunnels and their item buttons. Tunnels pair up by tunnelID 0 to 2. After
 * each register or remove, currentID moves to the first ID, in the order 0, 1, 2, that has fewer
 * than two tunnels, provided each earlier ID holds exactly two; otherwise it keeps its value. All
 * buttons are then told to refresh their colour. searchCounterpart finds the other tunnel with the
 * same ID, and getColorTheme maps each ID to a colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class TunnelSystem : MonoBehaviour {
    public static int currentID;
    public static List<Tunnel> tunnelList = new List<Tunnel>();
    public static List<TunnelItemButton> buttonList = new List<TunnelItemButton>();
    public static void registerButton(TunnelItemButton button) {
        if (!buttonList.Contains(button)) {
            buttonList.Add(button);
        }
    }

    public static void registerTunnel(Tunnel tunnel) {
        if (!tunnelList.Contains(tunnel)) {
            tunnelList.Add(tunnel);
        }
        setCurrentTunnelID();
    }

    public static void removeTunnel(Tunnel tunnel) {
        if (tunnelList.Contains(tunnel)) {
            tunnelList.Remove(tunnel);
        }
        setCurrentTunnelID();
    }

    public static void setCurrentTunnelID() {
        int id0Count = 0;
        int id1Count = 0;
        int id2Count = 0;
        foreach (Tunnel tunnel in tunnelList) {
            if (tunnel.tunnelID == 0) {
                id0Count++;
            }
            if (tunnel.tunnelID == 1) {
                id1Count++;
            }
            if (tunnel.tunnelID == 2) {
                id2Count++;
            }
        }
        // Example: counts of 2, 1, 0 give currentID 1; counts of 2, 2, 2 match no branch and leave
        // currentID unchanged.
        if (id0Count < 2) {
            currentID = 0;
        } else if (id0Count == 2 && id1Count < 2) {
            currentID = 1;
        } else if (id0Count == 2 && id1Count == 2 && id2Count < 2) {
            currentID = 2;
        }
        setItemButtons();
    }

    public static Tunnel searchCounterpart(Tunnel currentTunnel) {
        Tunnel result = null;
        foreach (Tunnel tunnel in tunnelList) {
            // If more than two tunnels share an ID, the last other match in the list wins; null
            // means no partner.
            if (tunnel != currentTunnel && tunnel.tunnelID == currentTunnel.tunnelID) {
                result = tunnel;
            }
        }
        return result;
    }

    public static void setItemButtons() {
        foreach (TunnelItemButton button in buttonList) {
            button.setShapeColor();
        }
    }
    public static void resetTunnelSystem() {
        // Only the tunnels are cleared; registered buttons and currentID stay as they are.
        tunnelList.Clear();
    }
    public static Color32 getColorTheme(int id) {
        // IDs other than 0, 1 and 2 get opaque white.
        Color32 result = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        if (id == 0) {
            result = Utils.HexToColor("990000");
        }
        if (id == 1) {
            result = Utils.HexToColor("009900");
        }
        if (id == 2) {
            result = Utils.HexToColor("000099");
        }
        return result;
    }
}
