using UnityEngine;

public class Hero : MonoBehaviour {
	public static Hero instance;
	public float attackPoint;
	public bool isRun;
	private Animator animator;

	// Use this for initialization
	void Awake (){
		instance = this;
		animator = GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {
		// The hero runs while the player holds the screen.
		isRun = Input.GetMouseButton (0);
		animator.SetBool ("run", isRun);
	}

	public void hit (){
		animator.SetTrigger ("hit");
	}
}
