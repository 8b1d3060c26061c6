/*
 * Runs the home screen: it resets the time scale to 1, shows the stored hi-score, reveals
 * coverPanel on play and spawns blood splashes for HeroHome.
 */
using UnityEngine;
using UnityEngine.UI;

public class Home : MonoBehaviour {
	public static Home instance;
	public GameObject panel;
	public GameObject hero;
	private Animator animator;
	public Text tScore;
	public GameObject bloodSplash;
	public GameObject coverPanel;

	// Use this for initialization
	void Awake () {
		instance = this;
		Time.timeScale = 1;
		coverPanel.SetActive (false);
	}

	void Start (){
		tScore.text = "Hi-Score : " + PlayerPrefs.GetInt ("hiscore");
	}

	public void play () {
		coverPanel.SetActive (true);
	}

	public void showBlood (Vector2 pos) {
			Instantiate (bloodSplash, pos, Quaternion.identity);
	}

	public void playTutorial(){
		// Stores 0 under tutorialMode, then shows the same cover panel as play.
		PlayerPrefs.SetInt ("tutorialMode", 0);
		coverPanel.SetActive (true);
	}

}
