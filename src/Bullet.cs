/*
 * Moves a projectile straight toward a point fixed in Init and takes hitPoint off the hero's life
 * bar each time it touches the hero.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public int type;
	public float hitPoint;
	private Vector3 targetPos;
	private bool shoot;
	public float speed;
	private Vector3 targetDirection;

	// Use this for initialization
	void Start () {
	
	}


	public void Init (Vector2 _targetPos){
			targetPos = _targetPos;
			// Aims 0.2 units higher, e.g. a target at (5, 1) becomes (5, 1.2).
			targetPos.y += 0.2f;
			targetDirection = (targetPos - transform.position).normalized;
			shoot = true;
	}

	// Update is called once per frame
	void Update () {
			// Nothing moves until Init has set the direction.
			if (shoot) {
					transform.position += targetDirection * speed * Time.deltaTime; 

			}
	}

	void OnTriggerEnter2D (Collider2D coll){
		if (coll.gameObject.tag == "hero") {
			Hero.instance.hit();
			Main.instance.updateLifebar(-hitPoint);
		}
		if (coll.gameObject.tag == "finish") {
			Destroy(gameObject);
			
		}
	}
}
