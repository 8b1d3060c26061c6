/*
 * Loads the Play scene whenever play is called.
 */
using UnityEngine;

public class Cover : MonoBehaviour {
	
	public void play (){	
		Application.LoadLevel("Play");	
	}

}
