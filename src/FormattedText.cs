using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// テキストを出力する。
/// フォーマットを保存しておいて出力の時にフォーマットに当てはめて出力できるクラス。
/// </summary>
public abstract class FormattedText<T> : MonoBehaviour {
		/// <summary>
		/// The text.
		/// </summary>
		protected T text;

		/// <summary>
		/// The default string.
		/// </summary>
		protected string defaultString;
        protected abstract string getText();
        protected abstract void setText(string text);

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start () {
			text = GetComponent<T>();
            defaultString = getText();
		}
		/// <summary>
		/// Sets the text.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public void SetText(float newValue)
		{
			if(defaultString != null)
            {
                setText(string.Format(defaultString, newValue));
            }
		}

        public void SetText(string newValue)
        {
            if (defaultString != null)
            {
                setText(string.Format(defaultString, newValue));
            }
        }
	}
