/*
 * Holds the current mission's colours in static fields. setColorTheme fills the panel background,
 * text and icon colours and the button border, face and icon colours from hex strings. It knows
 * four mission names: firestation, dustman, builder and gasstation. Any other name leaves all six
 * fields unchanged, so they keep the previous theme or their default values. Callers read the
 * fields right after the call.
 */
using UnityEngine;

public class MissionColors {

	public static Color32 bottonBorder;
	public static Color32 bottonFace;
	public static Color32 bottonIcon;
	
	public static Color32 panelBG; 
	public static Color32 panelText;
	public static Color32 panelIcon;
	

	
	public static void setColorTheme(string missionName){
		
		
		
		if (missionName == "firestation"){
			
			panelBG = Utils.HexToColor("c60409");
			panelText = Utils.HexToColor("ffffff");
			panelIcon = Utils.HexToColor("ffffff");
			
			bottonBorder = Utils.HexToColor("351c1c");
			bottonFace = Utils.HexToColor("c60409");
			bottonIcon = Utils.HexToColor("ffffff");
			
		}else if (missionName == "dustman"){
			
			panelBG = Utils.HexToColor("a1ca30");
			panelText = Utils.HexToColor("ffffff");
			panelIcon = Utils.HexToColor("ffffff");
			
			bottonBorder = Utils.HexToColor("2e3913");
			bottonFace = Utils.HexToColor("a1ca30");
			bottonIcon = Utils.HexToColor("ffffff");
			
		}else if (missionName == "builder"){
			
			panelBG = Utils.HexToColor("FCF600");
			panelText = Utils.HexToColor("1e2419");
			panelIcon = Utils.HexToColor("1e2419");
			
			bottonBorder = Utils.HexToColor("322f19");
			bottonFace = Utils.HexToColor("FCF600");
			bottonIcon = Utils.HexToColor("1e2419");
			
		}else if (missionName == "gasstation"){
			
			panelBG = Utils.HexToColor("64cdff");
			panelText = Utils.HexToColor("ffffff");
			panelIcon = Utils.HexToColor("ffffff");
			
			bottonBorder = Utils.HexToColor("29637f");
			bottonFace = Utils.HexToColor("64cdff");
			bottonIcon = Utils.HexToColor("ffffff");
		}
	}
	
}
