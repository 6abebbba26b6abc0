using UnityEngine;
using com.quavimex.goodad;

public class GoodAdMovie : MonoBehaviour {
	
	/// <summary>
	/// Public so a Unity UI event can call it; it only calls GoodAdBinding.showMovie.
	/// </summary>
	public void ButtonPush () {
		GoodAdBinding.showMovie ();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	void Update () {

	}
}
