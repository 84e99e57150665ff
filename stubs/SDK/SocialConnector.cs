// Stand-in for SocialConnector (the phone's share sheet): logs what would be shared.
using UnityEngine;

public class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("Share: text \"" + text + "\" url \"" + url + "\" image \"" + textureUrl + "\"");
	}
}
