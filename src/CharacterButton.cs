/*
 * Selects a character in the overview panel on press and closes the overview on release. It also
 * switches its own look between the inactive image and the pulsing active image. Pressing the
 * button that is already active skips the selection, but the release still closes the overview.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public CharacterOverviewPanel characterOverviewPanel;

	public GameObject inactiveImage;
	public GameObject activeImage;

	public string characterName;

	public void OnPointerDown (PointerEventData eventData)
	{
		if (characterOverviewPanel.activeButton != this) {
			characterOverviewPanel.setActiveButton(this);
			SoundFX.playSound ("gui _buttoDown");
			characterOverviewPanel.selectCharacter (characterName);
			CharacterSoundEngine.setState (CharacterSounds.State.selection);
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		SoundFX.playSound ("gui _buttonUp");
		EditorPanelManager.setState (EditorPanelManager.State.closeOverview);
	}

	public void setActive(){
		inactiveImage.SetActive (false);
		activeImage.SetActive (true);
		ButtonAnimations.stopButtonAnim (activeImage);
		ButtonAnimations.startButtonPuls (activeImage);
	}

	public void setInactive(){
		ButtonAnimations.stopButtonAnim (activeImage);
		this.transform.localScale = new Vector3 (1f, 1f, 1f);
		inactiveImage.SetActive (true);
		activeImage.SetActive (false);
	}
}
