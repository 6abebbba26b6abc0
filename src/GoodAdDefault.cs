/*
 * Button handler that asks the native plugin to show its default ad.
 */
using UnityEngine;
using com.quavimex.goodad;

public class GoodAdDefault : MonoBehaviour {
	
	public void ButtonPush () {
		GoodAdBinding.showDefault ();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	void Update () {

	}
}
