using UnityEngine;

public class Blood : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Public so an animation event or UI callback can remove this splash object.
	/// </summary>
	public void  destroy (){

		Destroy (gameObject);
	
	}

}
