/*
 * Tracks the player's items for the GameManager on the same GameObject. strArrItemGet has 20
 * entries and records item names that have been picked up. strArrItemHave holds the items
 * currently in the slots. iArrItemChoice runs alongside strArrItemHave, marking each slot 0 for
 * unselected or 1 for selected. Slot lookups return a 1-based number, with 0 meaning none was
 * found. Zooming builds an item prefab under GameManager.goMiddleObj, and execZmItemOut removes it
 * by tag.
 */
using UnityEngine;
using MyLib;

public class ItemManager : MonoBehaviour {

	GameManager	GC_GameManager;

	/// <summary>
	/// Unfilled entries stay null, and chkTargetItemGet scans all 20.
	/// </summary>
	[HideInInspector]
	public string[]	strArrItemGet = new string[20];

	[HideInInspector]
	public GameObject	goZmItem;

	//新アイテム用
	[HideInInspector]
	public string[]	strArrItemHave;

	//アイテムを表示するマス
	[HideInInspector]
	public GameObject[]		goArrItemIcon;

	//アイテムを表示するマスの座標
	[HideInInspector]
	public static Vector3[] v3ArrIconPositions = {
										new Vector3( -186.4f, -190.5f, 0 ),
										new Vector3( -61.4f, -190.5f, 0 ),
										new Vector3( 64f, -190.5f, 0 ),
										new Vector3( 189f, -190.5f, 0 ),
										new Vector3( -186.4f, -316.7f, 0 ),
										new Vector3( -61.4f, -316.7f, 0 ),
										new Vector3( 64f, -316.7f, 0 ),
										new Vector3( 189f, -316.7f, 0 )
										};

	//アイテムがえらばれているかどうかを格納するやつ　[i]=0 未選択　i=1 選択中
	[HideInInspector]
	public int[]		iArrItemChoice;

	//最後にアイテムを取った場所
	[HideInInspector]
	public int		iItemGetLastNo;

	//ズームしているズームアイテムの名前 ItempPla01表示用
	[HideInInspector]
	public string	strNowZmItemName;

	// Use this for initialization
	void Awake () {
		// Needs a GameManager on this GameObject; the arrays below take their length from its
		// iItemMaxNum.
		GC_GameManager = this.gameObject.GetComponent< GameManager >();

		//新アイテム用
		strArrItemHave = new string[GC_GameManager.iItemMaxNum];
		goArrItemIcon = new GameObject[GC_GameManager.iItemMaxNum];
		iArrItemChoice = new int[GC_GameManager.iItemMaxNum];
	}

	//該当アイテムが入っているかどうかを先にチェック
	public bool chkTargetItemGet( string strItemName )
	{
		for ( int i = 0; i < strArrItemGet.Length; ++i ) {
			if ( strArrItemGet[i] == strItemName ) {
				return true;
			}
		}
		return false;
	}

	//新バージョン
	//該当アイテムが入っているかどうか先にチェック すでに持っているかどうか
	public bool chkTargetItemHave( string strItemName )
	{
		for ( int i = 0; i < strArrItemHave.Length; ++i ) {
			if ( strArrItemHave[i] == strItemName ) {
				return true;
			}
		}
		return false;
	}

	//該当アイテムは使用可能かどうか　持っていなく入手はしているかどうかでチェック
	public bool chkTargetItemUse( string strItemName )
	{
		// True only when the name was picked up and sits in no held slot, for example after it has
		// left the slots.
		if ( chkTargetItemGet( strItemName ) && !chkTargetItemHave( strItemName ) ) {
			return true;
		}
		return false;
	}

	//該当アイテムは選択状態でチェック
	public bool chkTargetItemChoice( string strItemName )
	{
		for ( int i = 0; i < iArrItemChoice.Length; ++i ) {
			// Returns the state of the first slot holding this name; later slots with the same
			// name are never checked.
			if ( strArrItemHave[i] == strItemName ) {
				if ( iArrItemChoice[i] == 1 )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}

	//アイテム選択状態を念のためチェック
	public bool chkAllItemChoice(){

		for (int i = 0; i < iArrItemChoice.Length; ++i)
		{
			if( iArrItemChoice[i] == 1)
			{
				return true;	//選択状態になっているときはこっち
			}
		}
		return false;	//非選択状態になっているときはこっち
	}

	//アイテム名 → 持っているアイテムの場所を返す
	public int chkTargetItemNum( string strItemName )
	{
		for ( int i = 0; i < strArrItemHave.Length; ++i ) {
			if ( strArrItemHave[i] == strItemName) {
					// One is added so 0 can mean "not held"; a name in the first slot returns 1.
					return ( i + 1 );
			}
		}
		return 0;	//例外は 0を返す
	}

	//
	//Method
	//

	//アイテムを取る時、何番目が空いているのか
	public int getItemNo()
	{
		for ( int i = 0; i < strArrItemHave.Length; ++i ) {
			// Both null and "" count as empty, so with the first two slots filled this returns 3;
			// when every slot is full it returns 0.
			if ( strArrItemHave[i] == "" || strArrItemHave[i] == null ) {
				return ( i + 1 );
			}
		}
		return 0;		//異常値 0
	}

	public void setZmItem( string strZmItemName )
	{
		if ( GC_GameManager.bZmItemSelect ) {
			return ;
		}

		strNowZmItemName = strZmItemName;

		GC_GameManager.bZmItemSelect = true;
		// The prefab path is "ZmItem/ZmItem_" plus the given name, so the name must match an
		// existing prefab.
		goZmItem = MyMethod.setInstantiate( "ZmItem/ZmItem_" + strZmItemName );
		MyMethod.setParrent( ref goZmItem, ref GC_GameManager.goMiddleObj );
	}

	public void execZmItemOut()
	{
		GC_GameManager.goZmItemBg.SetActive( false );

		strNowZmItemName = null;

		GC_GameManager.bZmItem = false;
		// Every object tagged "ZmItem" is destroyed, not only goZmItem.
		MyMethod.setDestroyTag( "ZmItem" );

	}

	//ITEM画像ボタン 選択状態にする
	//1=左マス 2=中左マス 3=中右マス 4=右マス
	public void setItemChoiceOnOff( string[] strArrArg, bool bActive ){

		// The first argument is a 1-based slot number as text; "2" reaches index 1, and
		// non-numeric text makes int.Parse throw.
		int iItemNo = int.Parse( strArrArg[0] );
		GC_GameManager.goArrItemSelectBg[iItemNo - 1].SetActive( bActive );	//選択中指している部分を現したsctiveを設定
		if (bActive) {
			iArrItemChoice[iItemNo - 1] = 1;
			return ;
		}
		iArrItemChoice[iItemNo - 1] = 0;
	}

	//引数 持ってるアイテムの名前　選択状態にしたくないアイテムの名前を入力　すでに選択中でチェックはいったら
	public void setOtherItemChoiceoff( string strItemName ){

		for ( int i = 0; i < iArrItemChoice.Length; ++i ) {
			if ( iArrItemChoice[i] == 1 ) {
				// Slots whose name matches stay selected, so calling this right after selecting an
				// item keeps only that item chosen.
				if ( strArrItemHave[i] != strItemName ) {
					iArrItemChoice[i] = 0;
					GC_GameManager.goArrItemSelectBg[i].SetActive( false );
				}
			}
		}
	}

}
