/*
 * Switches the editor between an item overview, a car overview, the bottom tray and a closed
 * overview through one static state machine. Each setState call hides whichever overview panel is
 * current, brings in the requested panel or tray, leaves only the matching toggle button active,
 * and turns camera dragging and touch input off for overviews and on for the tray. The static
 * methods work through the instance stored in Awake, so setState must not run before that Awake.
 * After every call, lastState holds the state that was current before it.
 */
using UnityEngine;

public class EditorPanelManager : MonoBehaviour {
	
	public enum State {closeOverview,itemOverview,carOverview,bottomTray};

	public ItemOverviewPanel itemOverviewPanel;
	public ItemOverviewPanel carOverviewPanel;
	public ItemPanel itemPanel;

	public BottomTray bottomTray;

	public EditorToggleButton itemOverviewButton;
	public EditorToggleButton carOverviewButton;
	public EditorToggleButton eraserButton;
	public EditorToggleButton dragButton;

	public ItemOverviewPanel currentOverviewPanel;
	
	public static State state;
	public static State lastState;

	public static EditorPanelManager instance;

	
	void Awake	 () {
		instance = this;
	}
	
	/// <summary>
	/// Item and car overview skip all panel work when already current. A closed overview is ignored
	/// while the tray is showing, and the tray case always reruns. The state fields update in every
	/// case, so repeating a state leaves lastState equal to state.
	/// </summary>
	public static void setState (State newState) {
		
		switch (newState) {

			case State.closeOverview:

				if (state != State.bottomTray) {
					
					hideCurrentOverviewPanel ();
					TouchManager.touchEnable = false;
					UI.moveOutCharacterPanels ();
				}

				break;
			case State.itemOverview:

				if (state != State.itemOverview) {

					hideCurrentOverviewPanel ();

					instance.currentOverviewPanel = instance.itemOverviewPanel;

					// In the gift state the panel opens and the tray closes directly instead of
					// sliding, and the character panel is shown as well.
					if (UI.state != UI.State.gift) {
						instance.itemOverviewPanel.setButtons ();
						instance.itemOverviewPanel.moveIn ();
						instance.bottomTray.moveOut ();
					}else {
						instance.itemOverviewPanel.openPanel ();
						instance.bottomTray.closePanel ();
						UI.showCharacterPanel ();
					}

					instance.carOverviewButton.deactivate ();
					instance.eraserButton.deactivate ();
					instance.dragButton.deactivate ();

					instance.itemOverviewButton.activateButton ();

					CameraDrag.setEnable (false);
					TouchManager.touchEnable = false;
					
				}

				break;
			case State.carOverview:

				if (state != State.carOverview) {

					hideCurrentOverviewPanel ();

					instance.currentOverviewPanel = instance.carOverviewPanel;
					instance.carOverviewPanel.setButtons ();
					instance.carOverviewPanel.moveIn ();
					instance.bottomTray.moveOut ();

					instance.itemOverviewButton.deactivate ();
					instance.eraserButton.deactivate ();
					instance.dragButton.deactivate ();

					instance.carOverviewButton.activateButton ();

					if (UI.state == UI.State.gift) {
						UI.showCharacterPanel ();
					}

					CameraDrag.setEnable (false);
					TouchManager.touchEnable = false;
				}


				break;
			case State.bottomTray:

				instance.itemOverviewButton.deactivate ();
				instance.carOverviewButton.deactivate ();

				instance.bottomTray.moveIn ();

				CameraDrag.setEnable (true);
				TouchManager.touchEnable = true;
				break;

		}

		lastState = state;
		state = newState;
	}

	/// <summary>
	/// Clearing the reference after moving the panel out makes a second call a no-op until another
	/// panel becomes current.
	/// </summary>
	static void hideCurrentOverviewPanel () {

		if (instance.currentOverviewPanel) {

			instance.currentOverviewPanel.moveOut ();
			instance.currentOverviewPanel.deactivatePanel ();
	
			instance.currentOverviewPanel = null;

		}
	}

	/// <summary>
	/// Refreshes the buttons on both the car overview panel and the item panel.
	/// </summary>
	public static void setCarButtons () {

		instance.carOverviewPanel.setButtons ();
		instance.itemPanel.setButtons ();
	}
}
