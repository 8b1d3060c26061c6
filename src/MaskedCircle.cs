/*
 * Scales a circular mask to open or close the view during play. With the hero alive, Start opens
 * it from 4 toward 20 and then calls checkTutorial; reset closes it from 19 toward 0, holding once
 * at 4 for 0.5 s, and then pauses the game. Both ends hide Main's end panel.
 */
using UnityEngine;
using System.Collections;

public class MaskedCircle : MonoBehaviour {

	public static MaskedCircle instance;
	public float myScale;
	public float speed;
	public bool active;
	public bool hasStopped;

	void Awake (){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		active = true;
		hasStopped = false;
		if (!Main.instance.heroIsDead) {
			active = false;
			// Negating speed makes the subtraction in Update grow the scale, e.g. speed 10 gives
			// plus 10 per second from 4.
			speed = -speed;
			myScale = 4;
			StartCoroutine ("pauseScale");
		} 
		transform.localScale = new Vector2 (myScale, myScale);

	}
	
	// Update is called once per frame
	void Update () {
	
		if (active) {
			myScale -= speed * Time.deltaTime;	
			transform.localScale = new Vector2 (myScale, myScale);
			if (myScale <= 0) {
				active=false;
				Main.instance.endPanel.SetActive(false);
				Main.instance.pauseGame();
			} else if (myScale <= 4) {
				// hasStopped allows one hold per run; reset clears it.
				if (!hasStopped) {
					active = false;
					StartCoroutine ("pauseScale");
				}
			}else if(myScale>=20 && !Main.instance.heroIsDead){
				active=false;
				Main.instance.endPanel.SetActive(false);
				Main.instance.checkTutorial();
			}
		}
	}

	IEnumerator pauseScale (){
		hasStopped = true;
		yield return new WaitForSeconds(0.5f);
		active = true;
		StopAllCoroutines();
	}

	public void reset (){
		hasStopped = false;
       speed=-speed;
       myScale=19;
		transform.localScale = new Vector2 (myScale, myScale);
		active=true;
	}
}
