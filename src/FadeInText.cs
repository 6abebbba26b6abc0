/*
 * Reveals a string one character at a time. After text1 fades in empty, each step shows the
 * earlier characters on text2 and fades in only the current character on text1. The other
 * characters stay in place as transparent text, so the layout does not shift.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInText : MonoBehaviour {

	[SerializeField] Text text1;
	[SerializeField] Text text2;

	[SerializeField] System.Action onComplete;
	[SerializeField] float fadeDuration = 0.1f;

	//表示が終了したらcompleteに来る
	public void showText( string text, System.Action onComplete ){
		UIFade.Cancel( gameObject );
		this.onComplete = onComplete;

		text1.text = string.Empty;
		text2.text = string.Empty;

		UIFade.Fade( text1.gameObject, true, ()=>{	showText( text, 0 ); } );
	}

	//feed in指定
	protected void showText( string text, int index ){
		// Empty text ends here on the first call, so onComplete runs right after the initial fade.
		if( index >= text.Length ){
			text2.text = text;
			text1.text = string.Empty;

			if( onComplete != null ){
				onComplete();
			}
			return;
		}

		text1.text = string.Empty;
		text2.text = string.Empty;

		text2.text = text.Substring( 0, index );
		text2.text += "<color=#ffffff00>" + text.Substring( index ) + "</color>";
		// For "abc" at index 1, text2 shows "a" followed by a transparent "bc", and text1 shows a
		// transparent "a", a visible "b" and a transparent "c". At the last index, Substring(index
		// + 1) is empty.
		text1.text = "<color=#ffffff00>" + text.Substring( 0, index ) + "</color>";
		text1.text += text.Substring( index, 1 );
		text1.text += "<color=#ffffff00>" + text.Substring( index + 1 ) + "</color>";

		text1.gameObject.SetActive( true );

		//次のIndex
		int next_index = index + 1;

		UIFade.Fade( text1.gameObject, true, fadeDuration, ()=>{	showText( text, next_index ); } );
	}
}
