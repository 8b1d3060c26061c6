/*
 * Forwards go and readyTimer calls unchanged to Main's singleton.
 */
using UnityEngine;

public class ReadyAnimation : MonoBehaviour {

	public void go (){
		Main.instance.go ();
	}

	public void readyTimer (){
		Main.instance.readyTimer ();
	}

}
