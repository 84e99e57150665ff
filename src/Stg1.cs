/*
 * Runs the first stage's scenario on top of StgBase. StartStg sets the starting background index,
 * the held item, the reachable places and the audio clips, loads the CSV data, and then starts the
 * opening coroutine chain. That chain goes from scFirstAction through scBlackScreenText, which is
 * given the next coroutine's name as a string ("scStartStg", "scSagarakeStg"). Talk-end hooks
 * dispatch on the talk id in element 0. Background taps set inspection flags that chkEvent reads
 * together to fire talk 73 once. Card and archive pickups write character flags into PlayerPrefs
 * strings that setObjOpteBg24 and setEndTalkOption read back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Stg1 : StgBase
{
	#region シーン毎に必要なフラグ
	/// <summary>
	/// setBgCollider sets these as places are inspected, and chkEvent reads them all together.
	/// bChkSagarakeComp is set once the Sagarake talk fires, so that talk never repeats.
	/// </summary>
	private bool bChkTukue, bChkSyouji, bChkSyasin, bChkKamidana, bChkKakejiku, bChkSagarakeComp;
	#endregion

	protected override void AwakeStg(){}

	/// <summary>
	/// 背景固有　ObjOpteBg21
	/// </summary>
	protected override void setObjOpteBg21()
	{
		//黒背景くん
		goBg.transform.Find("Kage").gameObject.SetActive(true);
	}

	protected override void StartStg()
	{
		//ブラック背景有効化
		GC_GameManager.goBlackScreen.SetActive(true);
		//イベント管理変数
		iNowBg = 2;
		//入手済みイベントアイテム
		listStrItem.Add("Item30");
		//移動可能範囲
		listGoMovePossiblePlace.AddRange(new GameObject[]{
				GC_GameManager.goHondenmae
                ,GC_GameManager.goEmakakesyo
                ,GC_GameManager.goHaidenmae
				});

		//音声足し足し
		AudioManager.instance._SetData("kowai" , enumSoundType.BGM , false , 1f , true );
        // BGM entries pass true as the last argument and SE entries pass false. The names
        // registered here match those played later in this class, such as "kowai", "pan",
        // "tansaku" and "start".
        AudioManager.instance._SetData("gogogo" , enumSoundType.BGM , false , 1f , true );
        AudioManager.instance._SetData("huan" , enumSoundType.BGM , false , 0.8f , true );
        AudioManager.instance._SetData("tansaku" , enumSoundType.BGM , false , 1f , true );
        AudioManager.instance._SetData("kaisoubgm" , enumSoundType.BGM , false , 1f , true );
        AudioManager.instance._SetData("higan" , enumSoundType.BGM , false , 1f , true );
        AudioManager.instance._SetData("dashbgm" , enumSoundType.BGM , false , 1f , true );
        AudioManager.instance._SetData("openhonden" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("baby" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("doorclose" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("pan" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("heart" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("dosa" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("kaisou" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("katan" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("start" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("pikon" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("dash" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("suzu" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("bashi" , enumSoundType.SE , false , 1f , false );
        AudioManager.instance._SetData("onaka" , enumSoundType.SE , false , 1f , false );

		//画面を触れない
		bMoveInPossible = true;

		// Runs before scFirstAction is started, so the CSV load has finished before any step of
		// the opening sequence runs.
		setCsvData();

		StartCoroutine("scFirstAction");
	}

	/// <summary>
	/// 背景固有　ObjOpteBg2
	/// </summary>
	protected override void setObjOpteBg2()
	{
		//風鈴する背景
		goBg.transform.Find("haikei1").gameObject.GetComponent<TweenAlpha>().enabled = true;
		//場所名
		GC_GameManager.UilPlaceNameRabel.text = "???";
	}

	/// <summary>
	/// 背景固有　ObjOpteBg20
	/// </summary>
	protected override void setObjOpteBg20(){}

	/// <summary>
	/// 背景固有　ObjOpteBg24
	/// </summary>
	protected override void setObjOpteBg24()
	{
		//入手データ
		string sCardGallery1data = PlayerPrefs.GetString( "GalleryCard1Flg" );
		// Substring(7,1) needs both strings to be at least 8 characters long. A shorter string,
		// including the empty string GetString returns for a missing key, throws
		// ArgumentOutOfRangeException.
		string sCardGallery2data = PlayerPrefs.GetString( "GalleryCard2Flg" );
		//TrueEnding
		if( sCardGallery1data.Substring(7,1) == "1" && sCardGallery2data.Substring(7,1) == "0" && bEndingComp )
		{
			// Shown only when character 7 of GalleryCard1Flg is "1", character 7 of
			// GalleryCard2Flg is "0" and bEndingComp is set. ctrlGetCard writes index 7 of
			// GalleryCard2Flg when this card is taken, so it is not shown again after that.
			goBg.transform.Find("CardSouichi2").gameObject.SetActive(true);
		}
	}


	#region 基本のStgシナリオ
	//最初の動き
	IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(1f);
		setMiddleObj( "Common/Attention" );
		yield return new WaitForSeconds(6f);
		setBGM( "kowai" );
		// The black-screen text coroutine is started but not yielded on. goAllNotActive is
		// therefore switched off at once, about 7 seconds after the stage starts, while the text
		// is still showing.
		StartCoroutine( scBlackScreenText( "A needless child is" , "taken away"  , "by Yotsume God."  , 6.0f , "scStartStg" , "" ) );
		GC_GameManager.goAllNotActive.SetActive( false );
	}

	//スタート
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play( "button" );
		setBottomObj( "Common/FadeInOut4" );
		GC_GameManager.goTap.SetActive( false );
		setButtonColorGray();
		yield return new WaitForSeconds(4f);

		// Runs after the 4-second fade, so the opening text is removed while the screen is
		// covered. The field is nulled so later code sees no live object.
		Object.Destroy( goOpeningText );
		goOpeningText = null;
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;

		setObjBaseBg2();
        setObjOpteBg2();
		// Tints haikei1 after setObjOpteBg2 has enabled its TweenAlpha. This order leaves the
		// alpha tween running on the tinted sprite.
		goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253,177,177,255);

		resetBlackScreenText();
		yield return new WaitForSeconds(4f);
		// Talk 1 begins 8 seconds after the tap: 4 seconds of fade plus 4 seconds after the black
		// text is reset.
		ctrlTalk( 1 , true , true );

	}

	//サガラケスタート
	public IEnumerator scSagarakeStg()
	{
		AudioManager.instance._Play( "button" );
		setBottomObj( "Common/FadeInOut4" );
		GC_GameManager.goTap.SetActive( false );
		yield return new WaitForSeconds(4f);

		Object.Destroy( goOpeningText );
		goOpeningText = null;
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        // Unlike scStartStg, this destroys the current background before building background 20.
        // It skips setButtonColorGray because the talk-5 branch that leads here through
        // scThreeStill has already grayed the buttons.
        Object.Destroy( goBg );
        setObjBaseBg20();
        setObjOpteBg20();

		resetBlackScreenText();
		yield return new WaitForSeconds(4f);
		ctrlTalk( 18 , true , true );
	}

	//エンド後タップしてた時の処理
	protected override void closePopUpOpt()
	{
		// Tapping after the ending restarts the stage dialogue from talk 1.
		ctrlTalk( 1 , true , true );
	}
	#endregion

	//会話後の演出
	protected override void setEndTalkOption( string[] strArrArg )
	{
		// Started for every finished talk before the switch, so the auto fade and move run
		// whatever the talk id is.
		StartCoroutine( "scAutoFadeMoveTalk" , strArrArg );
		switch( strArrArg[0].ToString() )
		{
			case "5":
				//会話終了
				//移動不可能に
				setButtonColorGray();
				//３連演出
				StartCoroutine("scThreeStill");
				break;
			case "24":
				//会話終了
				//探索BGM
				AudioManager.instance._Play( "tansaku" );
				strBeforBGMName = "tansaku";
				//移動不可能に
				setMoveButtonColorGray();
                showHelpPopUp();
				break;
			case "54":
				//会話終了
				bArchiveItem3 = true;
				// Character 2 of ArchiveItem is the slot ctrlGetArchive writes for archive_03. A
				// "0" means the archive has not been obtained yet, so it is awarded; otherwise the
				// event check runs directly.
				if(PlayerPrefs.GetString( "ArchiveItem" ).Substring(2,1) == "0")
				{
					ctrlGetArchive( new string[1]{ "archive_03" } );
				}
				else
				{
					//イベント判別
					chkEvent();
				}
				break;
			case "402":
				//100%
				StartCoroutine("scGoToResult");
				break;
 
		}
		
		//背面静止画削除
		if( goStill != null )
		{
			// This cleanup runs after every talk, including ids not listed in the switch.
			Destroy(goStill);
			goStill = null;
		}

		if( GC_GameManager.goFullBody.activeSelf )
		{
			GC_GameManager.goFullBody.SetActive( false );
		}
	}

	//会話後の演出
	protected override void chkEvent()
	{
		if( goCardItem != null )
		{
			// Any card or archive popup left on screen is removed before the event condition is
			// checked.
			Destroy( goCardItem );
			goCardItem = null;
		}

		if( goArchiveItem != null )
		{
			Destroy( goArchiveItem );
			goArchiveItem = null;
		}

		if( bChkTukue && bChkSyouji && bChkSyasin && bChkKamidana && bChkKakejiku && !bChkSagarakeComp && bArchiveItem3 )
		{
			//サガラケイベントへ
			ctrlTalk( 73 , true , true );
			bChkSagarakeComp = true;
		}
	}

	//演出
	IEnumerator scWakeUpSatagake()
	{
		setBottomObj( "Common/FadeInOut4" );
		
		yield return new WaitForSeconds(4f);
		// Background 20 is built only after the 4-second fade has covered the screen.
		setObjBaseBg20();
	}

	/// <summary>
	/// Shows three stills 1.5 seconds apart, and each one's TweenAlpha fades from 1 to 0. It stops
	/// the audio and marks strBeforBGMName as "no", then after 6 seconds in total hands off to
	/// scSagarakeStg through the black-screen text.
	/// </summary>
	IEnumerator scThreeStill()
	{
		yield return new WaitForSeconds(1.5f);
		setStill( "still_11" );
		setEffect( "rf" );
		goStill.GetComponent<TweenAlpha>().from = 1;
		goStill.GetComponent<TweenAlpha>().to = 0;
		AudioManager.instance._Stop( false );
		strBeforBGMName = "no";
		yield return new WaitForSeconds(1.5f);
		resetStill();
		setStill( "still_12" );
		setEffect( "vqrf" );
		goStill.GetComponent<TweenAlpha>().from = 1;
		goStill.GetComponent<TweenAlpha>().to = 0;
		setSE( "pan" );
		yield return new WaitForSeconds(1.5f);
		resetStill();
		setStill( "still_15" );
		setEffect( "rf" );
		goStill.GetComponent<TweenAlpha>().from = 1;
		goStill.GetComponent<TweenAlpha>().to = 0;
		yield return new WaitForSeconds(1.5f);
		StartCoroutine( scBlackScreenText( "Go home now! Don't come back!" , ""  , ""  , 3.0f , "scSagarakeStg" , "" ) );
	}


	#region ストーリー進捗おまけ演出系
	//会話オプション
	protected override void setNextTalkOpt( string[] strArrTalkNo )
	{
		//派生オプション
		switch( strArrTalkNo[0].ToString() )
		{
			case "77":
				//背景　暗く
				goBg.GetComponent<TweenColor>().enabled = true;
				break;
				
		}
	}

	IEnumerator scStartCharaEffect()
	{
		yield return new WaitForSeconds(1f);

		if( goStill != null )
		{
			// Only runs if a still exists. ResetToBeginning restarts the op2 tween from full alpha
			// so that it fades out over 12 seconds.
			twaTmp = goStill.transform.Find( "op2" ).GetComponent<TweenAlpha>();
			twaTmp.from = 1;
			twaTmp.to = 0;
			twaTmp.duration = 12f;
			twaTmp.ResetToBeginning();
			twaTmp.enabled = true;
		}
	}
	#endregion

	/// <summary>
	/// べースコライダー
	/// </summary>
	protected override void setBgCollider( string[] strArrArgs )
	{
		//検索中は抜ける
		if(!bSearchMenuOpen){ return; }
		// The button sound plays before the switch, so an unknown name still plays it and then
		// leaves through default.
		AudioManager.instance._Play( "button" );
		switch( strArrArgs[0].ToString() )
		{
			case "Tukue":
				bChkTukue = true;
				//調べる
				ctrlTalk( 33 , true , true );
				break;
			case "Syouji":
				bChkSyouji = true;
				//調べる
				ctrlTalk( 42 , true , true );
				break;
			case "Syasin":
				bChkSyasin = true;
				//調べる
				ctrlTalk( 50 , true , true );
				break;
			case "Kamidana":
				// Kamidana only opens a zoom view. The flag is set when the zoomed
				// "bg_room_zmkamidana" collider is tapped, so checking it takes two taps.
				setBgZm("bg_room_zmkamidana");
				break;
			case "Kakejiku":
				bChkKakejiku = true;
				//調べる
				ctrlTalk( 409 , true , true );
				break;
			case "Roumon_Yuka":
				//移動できないよ
				ctrlTalk( 170 , true , true );
				break;
			case "Roumon_Tobira":
				//移動できないよ
				ctrlTalk( 178 , true , true );
				break;
			case "bg_room_zmkamidana":
				//会話
				bChkKamidana = true;
				ctrlTalk( 63 , true , true );
				break;
			default:
				return;
		}
	}


	/// <summary>
	/// strArrArgs[0] is the chosen answer number and is used to find the "Ans" child. Input is
	/// blocked for 1 second while its color tween runs. The follow-up is then picked from the exact
	/// current label text, where the number of ellipsis characters decides the case, and only
	/// answers "3" and "4" lead anywhere.
	/// </summary>
	private IEnumerator setQuestionAns( string[] strArrArgs )
	{
		AudioManager.instance._Play( "button" );

		//名前設定系
		goQuestionMenu.transform.Find( "Ans" + strArrArgs[0].ToString() ).gameObject.GetComponent<TweenColor>().enabled = true;
		GC_GameManager.goAllNotActive.SetActive( true );
		yield return new WaitForSeconds(1f);

		if( goZmBg != null )
		{
			resetBgZm();
		}
		GC_GameManager.goAllNotActive.SetActive( false );
		Destroy( goQuestionMenu );
		goQuestionMenu = null;

		GC_GameManager.C_TalkObj.goParrent.SetActive( false );

		switch( GC_GameManager.uilFullLabel.text )
		{
			case "I……":
				//よわむしのうた944
				if( strArrArgs[0].ToString() == "3" )
				{
					// For label "I……" and answer "3", this starts the auto talk with "2.8", "154"
					// and "23". It then records Stg1Voice as "1" both in memory and in
					// PlayerPrefs.
					StartCoroutine( scAutoFadeMoveTalk( new string[8]{ "" , "2.8" , "154" , "23" , "" , "" , "" , "" } ) );
					GC_GameManager.bStg1Voice = true;
					PlayerPrefs.SetString( "Stg1Voice" , "1" );
				}
				else if( strArrArgs[0].ToString() == "4" )
				{
					//嫌とか言わんで
					ctrlTalk( 94 , true , true );
				}
				break;
			case "I………":
				//よわむしのうた945
				if( strArrArgs[0].ToString() == "3" )
				{
					StartCoroutine( scAutoFadeMoveTalk( new string[8]{ "" , "2.9" , "154" , "23" , "" , "" , "" , "" } ) );
					GC_GameManager.bStg1Voice = true;
					PlayerPrefs.SetString( "Stg1Voice" , "1" );
				}
				else if( strArrArgs[0].ToString() == "4" )
				{
					//瞑るな
					ctrlTalk( 123 , true , true );
				}
				break;
			case "I…………":
				if( strArrArgs[0].ToString() == "3" )
				{
					ctrlTalk( 279 , true , true );
				}
				else if( strArrArgs[0].ToString() == "4" )
				{
					//逃げて！
					ctrlTalk( 261 , true , true );
				}
				break;
			case "What should I do…?":
				if( strArrArgs[0].ToString() == "3" )
				{
					//アブリーが来る
					ctrlTalk( 306 , true , true );
				}
				else if( strArrArgs[0].ToString() == "4" )
				{
					//逃げるって言ったら次は…。
					ctrlTalk( 322 , true , true );
				}
				break;
		}
	}
	#region 入手物語
	//「アーカイブを獲得する」イベント時処理
	protected override void ctrlGetArchive( string[] strTargetArchiveItem )
	{
		//獲得したアーカイブアイテム名判定
		switch(strTargetArchiveItem[0])
		{
			case "archive_03":			
				//会話
				ctrlTalk( 55 , true , true );
				//検索画面有効化
				if( GC_GameManager.goOverRay.activeSelf ){ GC_GameManager.goOverRay.SetActive( false ); }
				setMiddleObj( "Archive/archive_03" , ref goArchiveItem );
				//Newマーク付与
				PlayerPrefs.SetString( "ArchiveNew" , "1" );
                //適用
				upDateStringPrefs( "ArchiveItem" , 2 , 14 );
				break;
		}
		
	}

	/// <summary>
	/// 「カードを獲得する」イベント時
	/// </summary>
	protected override void ctrlGetCard( string[] strTargetCardItem )
	{
		// Sends the card name as the parameter key and element 1 as its value. This runs before
		// the guards below, so repeat pickups are still reported and still play the SE.
		string sEventName = "Gallery_GetCard_Relese";
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add( strTargetCardItem[0] , strTargetCardItem[1] );
        Analytics.CustomEvent( sEventName, eventParameters );


        //カードアイテム入手SE
        AudioManager.instance._Play( "start" );
		//獲得したカードアイテム名判定
		switch(strTargetCardItem[0])
		{
			case "card_syuji":
				// Once bCardItem9 is set, any later call stops here with no popup.
				if( bCardItem9 ){ break; }
				//演出
				setMiddleObj( "Card/card_syuji" , ref goCardItem );
				//Newマーク付与
				PlayerPrefs.SetString( "GalleryNew" , "1" );
				// Only when element 1 is "1" is the card recorded, its talk started and its
				// illustration hidden. Any other value shows the popup without marking the card as
				// obtained.
				if( strTargetCardItem[1] == "1" )
				{
					bCardItem9 = true;
					upDateStringPrefs( "GalleryCard1Flg" , 8 , 9 );
					//カードアイテム入手会話
					ctrlTalk( 414 , true , true );
					//Irasuto消す
					goBg.transform.Find("CardSyuuji1").gameObject.SetActive(false);
				}
				//検索画面有効化
				if( GC_GameManager.goOverRay.activeSelf ){ GC_GameManager.goOverRay.SetActive( false ); }
				break;
			case "card_souichi":
				if( bCard2Item8 ){ break; }
				//演出
				setMiddleObj( "Card/card_souichi" , ref goCardItem );
				//Newマーク付与
				PlayerPrefs.SetString( "GalleryNew" , "1" );
				if( strTargetCardItem[1] == "2" )
				{
					bCard2Item8 = true;
					goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
					// Writes index 7 of GalleryCard2Flg, which is the character setObjOpteBg24
					// checks before showing this card's illustration.
					upDateStringPrefs( "GalleryCard2Flg" , 7 , 9 );
					//カードアイテム入手会話
					ctrlTalk( 418 , true , true );
					//Irasuto消す
					goBg.transform.Find("CardSouichi2").gameObject.SetActive(false);
				}
				//検索画面有効化
				if( GC_GameManager.goOverRay.activeSelf ){ GC_GameManager.goOverRay.SetActive( false ); }
				break;
		}
	}
	#endregion
}
