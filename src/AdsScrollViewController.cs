using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ads scroll view controller.
/// </summary>
public class AdsScrollViewController : MonoBehaviour
{
	/// <summary>
	/// The distance between indicators.
	/// </summary>
	const float distanceBetweenIndicators = 10f;
	/// <summary>
	/// Number of Population
	/// </summary>
	const float populationRate = 5f;

	/// <summary>
	/// The position indicators parent.
	/// </summary>
	public Transform positionIndicatorsParent;

	/// <summary>
	/// The go grid.
	/// </summary>
	public UIGrid go_Grid;
	/// <summary>
	/// The center.
	/// </summary>
	private UICenterOnChild center;

	/// <summary>
	/// The indicator prefab reference.
	/// </summary>
	public GameObject indicatorPrefabRef;
	/// <summary>
	/// The ads item prefab reference.
	/// </summary>
	public GameObject adsItemPrefabRef;

	/// <summary>
	/// The max screens.
	/// </summary>
	private int maxScreens;
	/// <summary>
	/// The current screen number.
	/// </summary>
	private int currentScreenNum;

	/// <summary>
	/// The indicators.
	/// </summary>
	private GameObject[] indicators;

	/// <summary>
	/// The usefrequency.
	/// </summary>
	private string usefrequency;

	private bool isShow = false;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start ()
	{
		try {
		
			var items = TelvovoAdsManager.Instance.mArrayScrollAds_Json;
			var textures = TelvovoAdsManager.Instance.mArrayScrollAds_Texture;


			// Only the frequency of the last item survives this loop.
			foreach ( IDictionary item in items) {
				usefrequency = (string)item["frequency"];
			}

			Debug.Log("--- usefrequency : " + usefrequency + " ---" );
			// Shows the panel with a chance of 1 in frequency: Random.Range(0, 5) is 0 one time in
			// five. A frequency of 0 or 1 always gives 0, and any missing texture hides the panel.
			// A non-numeric value throws and lands in the catch with isShow false.
			if( items.Count == 0 || textures.Count != items.Count || usefrequency == ""
				|| setLotteryGimmik( int.Parse( usefrequency ) ) != 0
			) {	
				this.isShow = false;
				return;
			}

			Debug.Log ("--- SHOW-SHOW-SHOW ---");

			Debug.Log("--- items.Count  ::: " + items.Count );
			Debug.Log("--- textures.Count  ::: " + textures.Count );

			if( items.Count > 0 && textures.Count == items.Count ) {
				SetupScrollAdsView( items );
			}

			this.isShow = true;

		} catch( System.Exception e ) {
			Debug.Log( "spawnLoop Null Item >> TelvovoAdsData " + e );
		}

	}

	/// <summary>
	/// Shows the ads.
	/// </summary>
	public void showAds() {
		// Only shows once Start has decided the panel may appear.
		if( isShow == false )
			return;

		this.transform.Find( "GameObject" ).gameObject.SetActive( true );
	}

	/// <summary>
	/// Raises the center callback event.
	/// </summary>
	/// <param name="centeredObject">Centered object.</param>
	void OnCenterCallback (GameObject centeredObject)
	{
		AdsObject adsObj = centeredObject.GetComponent<AdsObject> ();
		// tag holds the cell index, so the indicator for that cell becomes the current one.
		this.currentScreenNum = adsObj.tag;
		
		refreshCurrentScreenIndicator ();
	}

	/// <summary>
	/// Setups the scroll ads view.
	/// </summary>
	/// <param name="items">Items.</param>
	private void SetupScrollAdsView( IList items )
	{
		this.maxScreens = items.Count;

		int cnt = 0;
		foreach ( IDictionary item in items ) {
			SetupScrollAdsCell( item, cnt );
			cnt++;
		}
		
		this.go_Grid.Reposition ();
	}

	/// <summary>
	/// Prefer JsonObj
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="index">Index.</param>
	private void SetupScrollAdsCell( IDictionary item, int index )
	{
		GameObject child = NGUITools.AddChild ( this.go_Grid.gameObject, adsItemPrefabRef );
		AdsObject adsObj = child.AddComponent( typeof ( AdsObject ) ) as AdsObject;
		
		adsObj.androidURL	= (string)item ["linkAndroid"];
		adsObj.iosURL		= (string)item ["linkIos"];
		adsObj.frequency	= (string)item ["frequency"];
		this.usefrequency 	= adsObj.frequency;
		adsObj.tag			= index;
		
		UITexture uiTexture = child.GetComponent < UITexture > ();
		
		// Looks up the texture by the item's image path, so the manager's texture map must be
		// keyed the same way.
		uiTexture.mainTexture = TelvovoAdsManager.Instance.mArrayScrollAds_Texture[(string)item ["image"]];
		uiTexture.MakePixelPerfect ();
		
		UIEventListener.Get (child).onClick += ( sender ) => {
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? adsObj.iosURL : adsObj.androidURL);
		};
	}

	/// <summary>
	/// Instantiates the position indicator.
	/// </summary>
	private void instantiatePositionIndicator ()
	{
		float magnitude = this.maxScreens * distanceBetweenIndicators;
		
		float startPos = 0;
		// Centres the row of dots. With 4 screens the width is 40 and the first dot sits at -20;
		// with 3 screens it is (30 - 10) / 2 = 10, so the first dot sits at -10 and the middle one
		// at 0.
		startPos -= (this.maxScreens % 2 == 0) ? magnitude / 2f : (magnitude - distanceBetweenIndicators) / 2f;

		this.indicators = new GameObject[maxScreens];
		
		for ( int i = 0; i < this.maxScreens; i++) {
			GameObject indicator = Instantiate ( this.indicatorPrefabRef ) as GameObject;
			indicator.transform.parent = this.positionIndicatorsParent;
			indicator.transform.localPosition = new Vector3( startPos, this.positionIndicatorsParent.position.y, this.positionIndicatorsParent.position.z );
			indicator.transform.localScale = new Vector3( 1f, 1f, 1f );
			
			startPos += distanceBetweenIndicators;
			
			this.indicators[i] = indicator;
		}
	}

	/// <summary>
	/// Refreshs the current index.
	/// </summary>
	private void refreshCurrentScreenIndicator ()
	{
		// indicators must already be built for maxScreens entries, or this throws.
		for ( int i = 0; i < this.maxScreens; i++) {
			if( i == this.currentScreenNum ){
				this.indicators[i].GetComponent < UISprite > ().spriteName = "cm_point2";
			}else{
				this.indicators[i].GetComponent < UISprite > ().spriteName = "cm_point1";
			}
		}
	}

	/// <summary>
	/// Nexts the item.
	/// </summary>
	private void nextItem()
	{
		List<Transform> grid = this.go_Grid.GetChildList ();
		
		// Past the last cell it wraps round to the first one.
		Transform target = ( (this.currentScreenNum + 1) >= grid.Count ) ? ( grid[0] ) : ( grid[(this.currentScreenNum + 1)] );
		
		if( target == null ){
			return;
		}
		
		this.center = this.go_Grid.GetComponent < UICenterOnChild > ();
		this.center.CenterOn ( target.transform );
	}

	/// <summary>
	/// Spawns the loop.
	/// </summary>
	/// <returns>The loop.</returns>
	IEnumerator spawnLoop ()
	{
		while ( true ) {
			// Moves on one cell every populationRate seconds, i.e. every 5 s.
			yield return new WaitForSeconds( populationRate );
			nextItem();
		}
	}

	/// <summary>
	/// Sets the lottery gimmik.
	/// </summary>
	/// <returns>The lottery gimmik.</returns>
	int setLotteryGimmik ( int iLotteryNum )
	{
		// Returns 0 to iLotteryNum - 1; an argument of 0 or 1 always gives 0.
		return UnityEngine.Random.Range (0, iLotteryNum);
	}

	/// <summary>
	/// Popups the close.
	/// </summary>
	public void PopupClose()
	{
		Debug.Log ("--- xxx ---");

		this.transform.Find( "GameObject" ).gameObject.SetActive( false );
	}
}
