using System.Collections;
using UnityEngine;

/// <summary>
/// The talk window's typing effect: setText shows a text on this object's UILabel one character
/// more every fIntervalQ seconds, ending with the whole text. fIntervalQ is read at each step, so
/// a change (GameManager.setTextSpeedUp sets 0.01) speeds up the line being typed.
/// </summary>
public class TypingText : MonoBehaviour
{
	public float fIntervalQ = 0.05f;
	private IEnumerator IE_Typing;

	public void setText( string strText )
	{
		if( null != IE_Typing )
		{
			StopCoroutine( IE_Typing );
		}
		IE_Typing = scTyping( strText );
		StartCoroutine( IE_Typing );
	}

	IEnumerator scTyping( string strText )
	{
		UILabel uilText = GetComponent<UILabel>();
		uilText.text = "";
		for( int i = 1; i <= strText.Length; ++i )
		{
			yield return new WaitForSeconds( fIntervalQ );
			uilText.text = strText.Substring( 0, i );
		}
		IE_Typing = null;
	}
}
