/*
 * Controls one enemy that falls to the ground and then fights the hero through the Main and Hero
 * singletons; types 1, 2 and 3 map to Main's zombie, witch and ninja counters. A running hero's
 * sword shrinks the powerBar's x scale by attackPoint minus shield, while other contacts take hp
 * off the hero's life bar. killme, the finish trigger and dead each decrement the type's counter
 * and call updateKillStats before destroying the object, and isDead stops all trigger handling
 * once set.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	public float speed;
	private Animator animator;
	public bool onGround;
	public bool isDead;
	public float hp;
	public float health;
	public float shield;
	public GameObject powerBar;
	public int type;
	// Use this for initialization
	void Awake (){
		animator=GetComponent<Animator>();
	}
	void Start () {
			animator.enabled=false;
	}

	/// <summary>
	/// Kills the enemy after 0.5 s and updates kill and per-type counters; Update starts it once
	/// for a living enemy while firePower is set.
	/// </summary>
	IEnumerator killme (){
		  yield return new WaitForSeconds(0.5f);
		Main.instance.updateZombieKill();
		Main.instance.showBlood (transform.position);

		switch (type) {
			case 3:
				Main.instance.totalNinja--;
				Main.instance.updateKillStats();
				break;
			case 1:
				Main.instance.totalZombie--;
				Main.instance.updateKillStats();
				break;
			case 2:
				Main.instance.totalWitch--;
				Main.instance.updateKillStats();
				break;
			}
		  Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {
		// isDead is set first so later frames with firePower still true don't start killme again.
		if(Main.instance.firePower&&!isDead){
			   isDead=true;
			   StartCoroutine("killme");
		}
	}

	void OnCollisionEnter2D (Collision2D coll){
	}


	void OnTriggerEnter2D (Collider2D coll){
			if (!isDead) {
				if (coll.gameObject.tag == "ground") {			
						onGround = true;			
						// Types other than 3 switch to root-motion animation and a kinematic body
						// on landing; type 3 keeps a dynamic body with its animator off.
						if(type!=3){
							animator.enabled=true;				
				  			animator.applyRootMotion=true;
				  			GetComponent<Rigidbody2D>().isKinematic=true;
						}

						if(type==1){							
							Main.instance.audioSource.PlayOneShot (Main.instance.sfxZombie);
						}else if(type==2){						
						    Main.instance.audioSource.PlayOneShot (Main.instance.sfxWitch);
						}
				}
							
				if (coll.gameObject.tag == "head"){
					 // Only an enemy still in the air hurts the hero through a head contact.
					 if(!onGround){
						Hero.instance.hit();
						Main.instance.updateLifebar(-hp);
					 }
				}

				if (coll.gameObject.tag == "hero" ){	
						if(onGround){
							print ("hit");
							Main.instance.updateLifebar(-hp);
						}					
				}

				if (coll.gameObject.tag == "finish") {
					switch (type) {
					case 3:
						Main.instance.totalNinja--;
						Main.instance.updateKillStats();
						break;
					case 1:
						Main.instance.totalZombie--;
						Main.instance.updateKillStats();
						break;
					case 2:
						Main.instance.totalWitch--;
						Main.instance.updateKillStats();
						break;
					}
					Destroy (gameObject);
				}

				if (coll.gameObject.tag == "sword"&&onGround) {
						if (Hero.instance.isRun) {	


							StartCoroutine("changeColor");
							// Example: attackPoint 0.3 and shield 0.1 deal 0.2, so a bar at x 0.5
							// goes to 0.3, then 0.1, then clamps to 0 on the third hit.
							float damage=Hero.instance.attackPoint-shield;
							Vector3 powerBarScale=powerBar.transform.localScale;
							powerBarScale.x-=damage;
							Main.instance.showBlood (gameObject.transform.position);
					
						if (type != 2) {
							int sfxindex = Random.Range (0, 3);	
							Main.instance.audioSource.PlayOneShot (Main.instance.sfxOuch [sfxindex],2f);
						} 
												
							// Here the enemy is only marked dead, counted and given the dead
							// animation trigger; this branch does not destroy it.
							if(powerBarScale.x<=0){
								powerBarScale.x=0;
								powerBar.transform.localScale=powerBarScale;	
								isDead=true;
								Main.instance.updateZombieKill();
								animator.SetTrigger("dead");
								
							}else{
								powerBar.transform.localScale=powerBarScale;	
								
							}							
							
						} else {
							Hero.instance.hit ();
							Main.instance.updateLifebar (-hp);
						}
				}

				// A grounded enemy removes landed coins of types 2 to 9; other coin types are left
				// alone.
				if(coll.gameObject.tag=="coin"
				   &&coll.gameObject.GetComponent<Coin>().type>1
				   &&coll.gameObject.GetComponent<Coin>().type<10
				   &&onGround){
					if(coll.gameObject.GetComponent<Coin>().onGround){
							Destroy(coll.gameObject);
					}
				}
			}
	}

	IEnumerator changeColor (){
		Color c=GetComponent<SpriteRenderer>().color;
				c.g=0;
				GetComponent<SpriteRenderer>().color=c;
		yield return new WaitForSeconds(0.3f);
				// Green is restored to 1, not to its earlier value.
				c.g=1;
				GetComponent<SpriteRenderer>().color=c;
	}


	public void dead(){
		switch (type) {
			case 3:
				Main.instance.totalNinja--;
				Main.instance.updateKillStats();
				break;
			case 1:
				Main.instance.totalZombie--;
				Main.instance.updateKillStats();
				break;
			case 2:
				Main.instance.totalWitch--;
				Main.instance.updateKillStats();
				break;
		}
		Destroy (gameObject);
	}

	public void jump(){
			// Turning off root motion and kinematic lets the 200-unit upward force move the body.
			if (onGround&&type!=3) {				
				animator.applyRootMotion=false;
				GetComponent<Rigidbody2D>().isKinematic=false;
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,200));
			}
	}

	
}
