/*
 * Unlocks the mode buttons in order, with the unlock button moving onto the next locked one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mode : MonoBehaviour {
	public Button[] modeButtons;
	public GameObject unlockButton;
	private int nextUnlock;

	void Start () {
		for (int i=1; i < modeButtons.Length; i++) {
			modeButtons[i].interactable = false;
		}
	}

	public void UnlockMode(){
		nextUnlock++;
		// With three buttons, the first call enables button 1 and moves the unlock button to
		// button 2; the second call enables button 2 and hides the unlock button.
		if (nextUnlock >= modeButtons.Length - 1) {
			unlockButton.SetActive (false);
		}
		modeButtons [nextUnlock].interactable = true;
		if (nextUnlock + 1 < modeButtons.Length) {
			unlockButton.transform.SetParent (modeButtons [nextUnlock + 1].gameObject.transform);
			unlockButton.transform.localPosition = new Vector2 (unlockButton.transform.localPosition.x + 100f, 0f);
		}
	}
}
