/*
 * Moves the title-screen hero: it idles until play clears isWait, then runs right at 15 units per
 * second at 0.8 scale. Reaching a base-tagged trigger loads the Play scene, and touching a zombie
 * by trigger or collision destroys it and asks Home for a blood splash.
 */
using UnityEngine;

public class HeroHome : MonoBehaviour {
	public static HeroHome instance;
	public float speed;
	public bool hitWall;
	private Animator animator;
	private bool isDead;
	public bool isWait=true;
	// Use this for initialization
	void Awake (){
		instance = this;
		animator = GetComponent<Animator> ();		
		animator.SetTrigger ("idle");	
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if (!isWait) {
			animator.SetBool ("run 0",true);
			speed=15f;
			transform.localScale=new Vector2(0.8f,0.8f);
			Vector3 pos=transform.position;
			// Example: at 60 fps deltaTime is about 0.0167, so the hero moves about 0.25 units per
			// frame.
			pos.x+=speed*Time.deltaTime;
			transform.position=pos;
		} else {
			speed=0;
		}
	}

	void OnTriggerEnter2D (Collider2D coll){
			switch (coll.gameObject.tag){
					case "wall":
						if(isWait){
						speed=-speed;
						if(speed<0){
								transform.localScale=new Vector2(-1,1);
							}else{
								transform.localScale=new Vector2(1,1);
							}
						}
						break;
					case "base":
				         speed=0;
				         Destroy(gameObject);
				         Application.LoadLevel("Play");
				         break;
			}

			if (coll.gameObject.tag == "zombie") {
				Destroy(coll.gameObject);
				// Destroy takes effect at the end of the frame, so the zombie's position is still
				// readable here.
				Home.instance.showBlood(coll.gameObject.transform.position);
				   
				}
	}

	void  OnCollisionEnter2D (Collision2D coll){
		print ("--->"+coll.gameObject.tag);
		if (coll.gameObject.tag == "zombie") {
			print ("kill zombie");
			Destroy(coll.gameObject);
			Home.instance.showBlood(coll.gameObject.transform.position);
		}
	}

	public void dead (){
			Main.instance.pauseGame();
	}


	public void play (){
		animator.SetBool ("idle",false);
		isWait=false;
	}

}
