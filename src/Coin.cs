/*
 * Runs a pickup that falls until a ground-tagged trigger, then expires after lifeSpan seconds, and
 * pays out through Main.updateCoin when a head-tagged collider touches it.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

	public float lifeSpan;
	public int type;
	public bool onGround;
	
	// Use this for initialization
	void Start () {
	 
	}
	
	IEnumerator delayToGone (){
			yield return new WaitForSeconds(lifeSpan);
			if(type==10){
				Main.instance.powerupIsAvailable=false;
				
			}
			Destroy (gameObject);	
	}

	void OnTriggerEnter2D (Collider2D coll){
		if(coll.gameObject.tag=="ground"){
			// Type 1000 never expires; type 10 clears powerupIsAvailable when it does.
			if(type!=1000){
				StartCoroutine("delayToGone");
			}
				onGround=true;
				GetComponent<Rigidbody2D>().isKinematic=true;
		}
		
		if (coll.gameObject.tag == "head") {
			Main.instance.updateCoin(type,transform.position);
			Destroy (gameObject);	
		}
	}
}
