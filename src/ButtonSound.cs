/*
 * Plays a button click from an AudioSource found on this object or its children. It also offers
 * coroutines that wait 0.2 seconds, then either log a screen to Google Analytics and load that
 * scene, or hide a panel. The coroutines run only when a caller passes them to StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ButtonSound : MonoBehaviour {

	private AudioSource sfx;
	public AudioClip soundclip;

	void Awake () {
		sfx = GetComponentInChildren<AudioSource>();
		sfx.clip = soundclip;
	}
	
	public void playSound(){
		sfx.Play ();
	}

	public IEnumerator DelayForPlay(){
		yield return new WaitForSeconds(0.2f);
		GoogleAnalyticsV4.instance.LogScreen ("Game");
		SceneManager.LoadScene ("Game");
	}

	public IEnumerator DelayForStore(){
		yield return new WaitForSeconds(0.2f);
		GoogleAnalyticsV4.instance.LogScreen ("Store");
		SceneManager.LoadScene ("Store");
	}

	public IEnumerator DelayForBackToMainMenu(){
		yield return new WaitForSeconds(0.2f);
		GoogleAnalyticsV4.instance.LogScreen ("Main");
		SceneManager.LoadScene ("Main");
	}

	public IEnumerator DelayForBackToStore(){
		yield return new WaitForSeconds(0.2f);
		GameObject.Find ("Skin").SetActive (false);
	}

	public IEnumerator DelayForResume(){
		yield return new WaitForSeconds(0.2f);
		GameObject.Find ("PausePanel").SetActive (false);
	}
}
