using UnityEngine;

public class Guide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void next (){
			Application.LoadLevel("Play");
	}
}
