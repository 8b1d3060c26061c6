/*
 * Holds the Play scene's state (spawn counts, score, coins, life) and shows it through its Text
 * fields. After checkTutorial shows the guide or the ready panel, go starts a coroutine that drops
 * an enemy, a coin and a bullet each spawnInterval until heroIsDead; hits, kills and pickups
 * arrive through the update methods, and a life of 0 ends spawning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Main : MonoBehaviour {
	public static Main instance;
	public bool powerupIsAvailable;
	public bool firePower;
	public bool heroIsDead;
	public int totalZombie;
	public int totalWitch;
	public int totalNinja;
	public AudioSource audioSource;
	public AudioClip sfxZombie;
	public AudioClip sfxWitch;
	public AudioClip[] sfxOuch;
	public GameObject endPanel;
	public GameObject guidePanel;
	public GameObject ready;
	public GameObject pausePanel;
	public GameObject lifebar;
	public GameObject bloodSplash;
	public GameObject bullet;
	public GameObject[] enemies;
	public GameObject[] coins;
	public Text tReady;
	public Text tScore;
	public Text tCoin;
	public Text tKillStats;
	public float spawnInterval;
	private int score;
	private int coin;

	// Use this for initialization
	void Awake (){
		instance = this;
		// Time.timeScale is global and pauseGame leaves it at 0, so each new Play scene starts it
		// again.
		Time.timeScale = 1;
	}

	public void checkTutorial (){
		// A missing key reads as 0, so the first Play shows the guide and stores 1, and later ones
		// show the ready count.
		if (PlayerPrefs.GetInt ("tutorialMode") == 0) {
			PlayerPrefs.SetInt ("tutorialMode", 1);
			guidePanel.SetActive (true);
		} else {
			ready.SetActive (true);
		}
	}

	public void readyTimer (){
		// Lowers the shown number by one, "3" to "2"; text that is not an integer throws.
		tReady.text = "" + (int.Parse (tReady.text) - 1);
	}

	public void go (){
		ready.SetActive (false);
		StartCoroutine ("spawn");
	}

	// Every spawn interval until the hero is dead: an enemy, a coin and a bullet at the hero.
	IEnumerator spawn (){
		while (!heroIsDead) {
			GameObject enemy = enemies [Random.Range (0, enemies.Length)];
			switch (enemy.GetComponent<Enemy> ().type) {
				case 1:
					totalZombie++;
					break;
				case 2:
					totalWitch++;
					break;
				case 3:
					totalNinja++;
					break;
			}
			Instantiate (enemy, enemy.transform.position, Quaternion.identity);
			updateKillStats ();

			GameObject coinDrop = coins [Random.Range (0, coins.Length)];
			bool powerup = coinDrop.GetComponent<Coin> ().type == 10;
			// Worked cases: a plain coin always drops; a power-up drops only when none is
			// available and then marks one available, so the next is skipped until updateCoin
			// clears the flag.
			if (!powerup || !powerupIsAvailable) {
				powerupIsAvailable |= powerup;
				Instantiate (coinDrop, coinDrop.transform.position, Quaternion.identity);
			}

			GameObject shot = Instantiate (bullet, bullet.transform.position, Quaternion.identity) as GameObject;
			shot.GetComponent<Bullet> ().Init (Hero.instance.transform.position);
			// heroIsDead is checked only on waking, so a death during the wait ends the loop on
			// its next pass.
			yield return new WaitForSeconds (spawnInterval);
		}
	}

	public void updateKillStats (){
		tKillStats.text = "Zombie : " + totalZombie + "  Witch : " + totalWitch + "  Ninja : " + totalNinja;
	}

	public void updateZombieKill (){
		score++;
		tScore.text = "Score : " + score;
		if (score > PlayerPrefs.GetInt ("hiscore")) {
			PlayerPrefs.SetInt ("hiscore", score);
		}
	}

	// Type 10 is the power-up; any other type adds its value to the coins.
	public void updateCoin (int type, Vector3 pos){
		if (type == 10) {
			powerupIsAvailable = false;
			StartCoroutine ("powerUp");
		} else {
			coin += type;
			tCoin.text = "" + coin;
		}
	}

	IEnumerator powerUp (){
		firePower = true;
		yield return new WaitForSeconds (0.5f);
		firePower = false;
	}

	// The life bar's x scale is 1 when full; the first time it reaches 0 the hero is dead.
	public void updateLifebar (float change){
		Vector3 scale = lifebar.transform.localScale;
		// Clamped at 0: life 0.3 with change -0.6 gives 0, not -0.3.
		scale.x = scale.x + change > 0 ? scale.x + change : 0;
		lifebar.transform.localScale = scale;
		// The flag makes this run once, so further hits at 0 do not reset the circle again.
		if (scale.x == 0 && !heroIsDead) {
			heroIsDead = true;
			endPanel.SetActive (true);
			MaskedCircle.instance.reset ();
		}
	}

	public void showBlood (Vector3 pos){
		Instantiate (bloodSplash, pos, Quaternion.identity);
	}

	public void pauseGame (){
		// WaitForSeconds counts scaled time, so coroutines waiting on it stay paused too.
		Time.timeScale = 0;
		pausePanel.SetActive (true);
	}
}
