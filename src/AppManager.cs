/*
 * Keeps one AppManager alive across scene loads and exposes it through a static property, so other
 * scripts can share the flags, counters and price strings it holds. Scene changes go through
 * setMoveScene, and the string-array overload lets BtnMng reach it by SendMessage. finishedMovieAD
 * creates a popup under the object named BottomObj and shows a hint sprite chosen by iHintItemNo.
 * closePopUpObj removes that popup again and plays the cancel sound through AudioManager.instance,
 * so that manager must already exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;    //  Scene取得　SceneManager用
using MyLib;
using MyLib.MyDT;

public class AppManager : MonoBehaviour
{
	public string strItemPurchased = "Purchased";
	[SerializeField]
	public bool bkakinSkipBtn;
	[SerializeField]
	public bool bkakinNoAd;
	[SerializeField]
	public bool bMovieRewardPlaying;
	[SerializeField]
	public bool bMugenDango;
	[SerializeField]
	public bool bPlatinaSet;
	[SerializeField]
	public string strItem1Price;
	[SerializeField]
	public string strItem2Price;
	[SerializeField]
	public string strItem3Price;
	[SerializeField]
	public string strItem4Price;
	[SerializeField]
	public string strItem5Price;
	[SerializeField]
	public string strItem6Price;
	[System.NonSerialized]
	public string strLoadScene;
	public int iChallengeStgNum;
	public GameObject goSetParrent;
	private GameObject goPopUpObj;
	public int iHintItemNo;
	[SerializeField] private GameObject[] goHints;

	//クラス間でデータを共有したいもの
	public bool bAllEndingComp;
	public bool bImigoCard1;
	public bool bImigoCard2;
	public bool bStg11Clear;
	public bool bStg12Clear;
	public bool bGameStartFlg;   //ProfileAREA用　trueじゃないとnutrueが表示される。
	public bool bEndingFlg;   //ProfileAREA用　trueじゃないとnutrueが表示される。
	public bool bProfileFlg;   //ProfileAREA用　trueじゃないとnutrueが表示される。
	public float fRetensionPower;
	public int iEndingNum;
	public int iProfileNum;
	public int iMonth;   //ProfileAREA用
	public int iYear;   //ProfileAREA用
	public int iDay;   //ProfileAREA用
	public string strDays;   //ProfileAREA用
	public int iHour;   //ProfileAREA用
	public int iKaifukuTicketNum;
	public int iKaifukuSenbeiTicketNum;   //煎餅2019inWEEK用
	public bool bAppGetMovie;
	public bool bJustSetupOneTime;

	/// <summary>
	/// Set by the first Awake to run; it stays null until then, so instance returns null to any
	/// caller that runs earlier.
	/// </summary>
	private static AppManager AppManagerInstance;		// どのスクリプトからでも参照ができるように、staticで宣言

	//インスタンスを他スクリプトから取得するプロパティ
	public static AppManager instance
	{
		get { return AppManagerInstance; }
	}

	/// <summary>
	/// A second AppManager, for example one placed in a scene that is loaded again, destroys its
	/// own GameObject before it can replace the stored instance.
	/// </summary>
	void Awake()
	{
		//アプリ起動時のみ、シーン間をゲームオブジェクトが移動する。２回目以降DontDestroyOnLoadは効かないので、アタッチしているゲームオブジェクトを破壊
		if( null != AppManagerInstance )
		{
			Destroy( gameObject );
			return;
		}
		//シーンが切り替わってもゲームオブジェクトが破壊されないように
		DontDestroyOnLoad( gameObject );
		//インスタンスが自身のスクリプトを参照できるように
		AppManagerInstance = this;
	}

	/// <summary>
	/// Only the first element is used and the rest are ignored; an empty array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void setMoveScene( string[] strArrArg )
	{
		setMoveScene( strArrArg[0] );
	}
	public void setMoveScene( string strScene )
	{
		SceneManager.LoadScene( strScene );
	}

	public void callAdWall()
	{
		//社内で招待を求められ、別途ソーシャルマネージャーに括りだし
	}
	public void finishedMovieAD()
	{
		// The reference is kept in goPopUpObj so that closePopUpObj can destroy this popup later.
		goPopUpObj = MyMethod.setInstantiate( "Game/Gallery/PopUpCompMovieAD" );
		goSetParrent = GameObject.Find( "BottomObj" );
		MyMethod.setParrent(ref goPopUpObj, ref goSetParrent);
		// The sprite name is built from the hint number, so iHintItemNo 3 gives "Garally_CM2_3".
		// If the CompImg/HintText child is missing, Find returns null and this line throws.
		goPopUpObj.transform.Find( "CompImg/HintText" ).gameObject.GetComponent<UISprite>().spriteName = "Garally_CM2_" + iHintItemNo;
	}
	public void closePopUpObj()
	{
		AudioManager.instance._Play( "cancel" );
		Destroy( goPopUpObj );
		goPopUpObj = null;
		// This runs after the popup is destroyed, so assets that only the popup used can now be
		// unloaded.
		Resources.UnloadUnusedAssets();
	}

	void OnApplicationPause( bool pauseStatus )
	{
	}
}
