using UnityEngine;
using System.Collections;

public class TelvovoAdsData : MonoBehaviour
{
	private delegate void TextDelegate(string text);

	private GameObject goAdsScrollView;

	public string oAssetBundleUrl	= "";
	public string oJsonName 		= "";

	[HideInInspector]
	public IList oJSONData;
	[HideInInspector]
	public Texture2D[] oArrayTexture;

	/// <summary>
	/// The m asset bundle URL.
	/// </summary>
	private string mAssetBundleUrl = "";

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		goAdsScrollView = GameObject.Find ("AdsScrollView");

		// Appends a slash only when missing, so file names join cleanly: "host/ads" becomes
		// "host/ads/".
		mAssetBundleUrl = (this.oAssetBundleUrl + ( this.oAssetBundleUrl.EndsWith("/") ? "" : "/" ));
		LoadJSONWithFile(oJsonName);
	}

	/// <summary>
	/// Loads the JSON with file.
	/// </summary>
	/// <param name="fileName">File name.</param>
	public void LoadJSONWithFile(string fileName) {
		string url = mAssetBundleUrl + fileName;
		StartCoroutine(DownloadTest(url, SetupScrollAdsView ));
	}

	/// <summary>
	/// Downloads the test.
	/// </summary>
	/// <returns>The test.</returns>
	/// <param name="url">URL.</param>
	/// <param name="output">Output.</param>
	IEnumerator DownloadTest(string url, TextDelegate output ) {
		WWW www = new WWW(url);
		yield return www;
		output(www.text);
		www.Dispose();
	}

	/// <summary>
	/// Setups the scroll ads view.
	/// </summary>
	/// <param name="_ListItem">List item.</param>
	private void SetupScrollAdsView( string _ListItem )
	{
		// The JSON must be a top-level array of objects each holding an "image" path; anything
		// else throws here.
		oJSONData = (IList)MiniJSON.Json.Deserialize( _ListItem );
		// Slots match item order; a slot stays null if its download gives no texture.
		oArrayTexture = new Texture2D[ oJSONData.Count ];

		int cnt = 0;
		foreach ( var item in oJSONData ) {
			string texturePath = (string)( (IDictionary) item )["image"];
			// cnt is passed by value, so each download fills its own slot in whatever order they
			// finish.
			StartCoroutine( Download( ( mAssetBundleUrl + texturePath ), cnt ) );

			cnt ++;
		}
	}

	/// <summary>
	/// Download the specified url and index.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="index">Index.</param>
	IEnumerator Download( string url, int index )
	{
		WWW www = new WWW( url );
		yield return www;
		Texture2D tex = www.texture;
		if( tex != null ) 
		{
			oArrayTexture[ index ] = tex;
		}
		www.Dispose();
	}
}
