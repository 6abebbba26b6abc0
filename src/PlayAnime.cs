/*
 * Plays the assigned UIAnime when shown; hiding, or having no anime, does nothing.
 */
using UnityEngine;

public class PlayAnime : MonoBehaviour {

	[SerializeField] UIAnime anime;

	public void Show ( bool show ) {
		if( show && anime != null ){
			anime.Anime( false, ()=>{} );
		}
	}
	
}
