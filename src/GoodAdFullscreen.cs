/*
 * Button handler that forwards a press to the native fullscreen ad call.
 */
using UnityEngine;
using com.quavimex.goodad;

public class GoodAdFullscreen : MonoBehaviour {
	
	public void ButtonPush () {
		GoodAdBinding.showFullscreen ();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	void Update () {

	}
}
