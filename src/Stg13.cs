/*
 * Runs one stage of a tap-driven scene: StartStg reads saved progress flags from PlayerPrefs,
 * seeds the held items, movable places and sound registrations, then schedules an opening talk.
 * Overrides of StgBase hooks set up each numbered background and react to taps on background
 * objects, zoom views, characters and items, mostly by opening a zoom view with setBgZm or
 * starting a numbered talk with ctrlTalk. Timed sequences run as coroutines started by name, and
 * many hold goAllNotActive active while they play. Per-character talk progress lives in
 * four-character status strings that the talk menu, checkmarks and comment indicator all read. A
 * three-dial lock in the chest zoom opens only after every dial has been turned and they read
 * 1-3-5.
 */
using System.Collections;
using MyLib;
using I2.Loc;
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Stg13 : StgBase
{
	private bool bFirstTalk;
	private bool bStg10KagamiGet;
	private bool bStg10IwaBroken;
	/// <summary>
	/// Latched true by chkEvent once all three characters reach their required talk status;
	/// chkComment then keeps character 40's comment indicator visible at status "1100", which
	/// prompts the extra farewell option.
	/// </summary>
	private bool bSayounaraTalk;
	/// <summary>
	/// Overlay created by scWhiteFadeInOut and scWhiteLowFadeInOut; only scWhiteFadeInOut destroys
	/// it and clears the field, ten seconds after creating it.
	/// </summary>
	private GameObject goWhiteFade;
	/// <summary>
	/// Set in StartStg when either saved ending flag at index 7 or 8 is "1"; it gates whether the
	/// Oonusa pickup appears on background 2.
	/// </summary>
	private bool bED89Comp;

	protected override void AwakeStg ()
	{
	}

	protected override void StartStg ()
	{

		// The saved ArchiveItem string must be at least 14 characters long, or Substring throws;
		// index 13 alone decides bArchiveItem7, which later picks talk 756 over 303 at the pond
		// zoom.
		if(PlayerPrefs.GetString("ArchiveItem").Substring(13,1) == "1"){
			bArchiveItem7 = true;
		}

		string strEndingFlg = PlayerPrefs.GetString("EndingFlg");

		// EndingFlg must be at least 9 characters long; a "1" at index 7 or index 8 is enough to
		// set the flag.
		if(strEndingFlg.Substring(7,1) == "1" || strEndingFlg.Substring(8,1) == "1"){
			bED89Comp = true;
		}

		// The stage opens on background 1, so the base and option setup for background 1 must run
		// right after this assignment.
		iNowBg = 1;
		// Items held when the stage starts; later code removes entries by these exact names
		// (item17 is removed when it is combined).
		listStrItem.Add("item17");
		listStrItem.Add("item32");
		listStrItem.Add("item24");
		setObjBaseBg1 ();
		setObjOpteBg1 ();
		// Eleven places the player may move to from this stage.
		listGoMovePossiblePlace.AddRange(new GameObject[] {
			GC_GameManager.goTorii,
			GC_GameManager.goTyouzusya,
			GC_GameManager.goSandou,
			GC_GameManager.goRoumon,
			GC_GameManager.goEmakakesyo,
			GC_GameManager.goHaidenmae,
			GC_GameManager.goMassya,
			GC_GameManager.goHaidennai,
			GC_GameManager.goHondenmae,
			GC_GameManager.goHonden,
			GC_GameManager.goHigannoniwa
		});

		// Every track is registered before anything is played; BGM entries pass true as the last
		// argument and SE entries pass false.
		AudioManager.instance._SetData ("higan", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData ("yasashi", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData ("kaisoubgm", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData ("archive", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData ("huan", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData ("tansaku", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData ("oonusa", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("poko", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("pikon", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("shine", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("dash", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("tyun", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("dosa", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("bashi", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("safebutton", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("match", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("hontubo", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("katan", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData ("damage", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._Play ("tansaku");
		// Records the current BGM name so later track changes know what is already playing.
		strBeforBGMName = "tansaku";

		setCsvData ();
		// Buttons are greyed before the opening coroutine runs, so nothing can be tapped during
		// its four-second wait.
		setButtonColorGray ();

		StartCoroutine ("scFirstAction");
	}

	protected override void setObjOpteBg1 ()
	{
		goBg.transform.Find ("ZmSekizouMigi").gameObject.GetComponent<UISprite> ().spriteName = "bg_hondenmae_sekizou3";
	}

	protected override void setObjOpteBg2 ()
	{
		// First visit only: grey the buttons and play talk 46 two seconds later through
		// scFirstHaidennaiTalk.
		if (!bFirstShowPlaceBg02) {
			setButtonColorGray ();
			StartCoroutine ("scFirstHaidennaiTalk");
		}

		// The pickup shows only after the ending flag is set and until item28 is taken; the
		// "Oonusa" tap sets bItem28Get and saves item28get, so it stays hidden on later visits.
		if ( bED89Comp && !bItem28Get ) {
			goBg.transform.Find ("Oonusa").gameObject.SetActive (true);
		}
	}

	protected override void setObjOpteBg3 ()
	{
		goBg.transform.Find ("TansuBoard").gameObject.SetActive (true);
	}

	protected override void setObjOpteBg4 ()
	{
		goBg.transform.Find ("SuzuMigi").gameObject.SetActive (true);
		goBg.transform.Find ("SuzuHidari").gameObject.SetActive (true);
	}

	protected override void setObjOpteBg5 ()
	{
		goBg.transform.Find ("Syokudai").gameObject.SetActive (false);
	}

	protected override void setObjOpteBg6 ()
	{
		goBg.transform.Find ("Rousoku").gameObject.SetActive (false);
		goBg.transform.Find ("Ohagi").gameObject.SetActive (false);
		goBg.transform.Find ("Iwa").gameObject.SetActive (false);
		goBg.transform.Find ("Iwa2").gameObject.SetActive (true);
	}

	protected override void setObjOpteBg7 ()
	{
        // Water loops quietly at 0.2 here; the Tyouzubati zoom raises it to 0.7 and resetBgZmOpt
        // puts it back to 0.2 when the zoom closes.
        AudioManager.instance._Play ("water");
		AudioManager.instance.chageVolume("water",0.2f);
		goBg.transform.Find ("Hisyaku1").gameObject.SetActive (false);
		goBg.transform.Find ("Water").gameObject.SetActive (true);
		goBg.transform.Find ("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite> ().spriteName = "bg_tyouzuya_a2";
		goBg.transform.Find ("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite> ().spriteName = "bg_tyouzuya_un4";
		// Shows character 06 standing and refreshes its comment indicator.
		setCharaAllProcess ("06");
	}

	protected override void setObjOpteBg8()
	{
		goBg.transform.Find ("Hisyaku2").gameObject.SetActive (false);
		goBg.transform.Find ("Match").gameObject.SetActive (false);
		goBg.transform.Find ("Un_hidarime").gameObject.SetActive (true);
		goBg.transform.Find ("Un_migime").gameObject.SetActive (true);
		setCharaAllProcess ("03");
	}

	protected override void setObjOpteBg9 ()
	{
		goBg.transform.Find ("Roumon_Memo").gameObject.SetActive (false);
		goBg.transform.Find ("Roumon_MonCol").gameObject.SetActive (true);
		goBg.transform.Find ("Roumon_Mon").gameObject.SetActive (false);
		goBg.transform.Find ("TourouMigi").gameObject.SetActive (true);
		goBg.transform.Find ("TourouHidari").gameObject.SetActive (true);

	}

	protected override void setObjOpteBg10 ()
	{
		goBg.transform.Find ("Turu").gameObject.GetComponent<UISprite> ().spriteName = "bg_torii_turu2";
		goBg.transform.Find ("Torii_Yogore").gameObject.SetActive (false);
		goBg.transform.Find ("Toriiue").gameObject.SetActive (false);
		setCharaAllProcess ("40");
	}

	protected override void setObjOpteBg11 ()
	{
		// The first-visit talk is skipped once character 40's status is exactly "1110".
		if (!bFirstShowPlaceBg11 && strImigoTalkStatus != "1110") {
			setButtonColorGray ();
			StartCoroutine ("scFirstHiganTalk");
		}
	}

	/// <summary>
	/// Shows or hides the comment indicator for the standing character. For 40 it is hidden at
	/// "1110", and at "1100" until bSayounaraTalk is latched; otherwise it is shown. For 03 and 06
	/// it is hidden only at "1100". Any other id leaves the indicator unchanged.
	/// </summary>
	protected override void chkComment(string strTargetCharaNum){
		switch(strTargetCharaNum){
		case "40":
			if(strImigoTalkStatus == "1100" && !bSayounaraTalk){
				GC_GameManager.goComment.SetActive(false);
			}else if( strImigoTalkStatus == "1110" ){
				GC_GameManager.goComment.SetActive(false);
			}else{
				GC_GameManager.goComment.SetActive(true);
			}
			break;
		case "03":
			if(strTagataTalkStatus != "1100"){
				GC_GameManager.goComment.SetActive(true);
			}else{
				GC_GameManager.goComment.SetActive(false);
			}
			break;
		case "06":
			if(strKuroSiroTalkStatus != "1100"){
				GC_GameManager.goComment.SetActive(true);
			}else{
				GC_GameManager.goComment.SetActive(false);
			}
			break;
		default:
			break;
		}
	}

	IEnumerator scFirstHaidennaiTalk(){
		yield return new WaitForSeconds (2f);
		ctrlTalk (46, true, true);
	}

	IEnumerator scFirstHiganTalk(){
		yield return new WaitForSeconds (2f);
		ctrlTalk (277, true, true);
	}

	/// <summary>
	/// Buttons are greyed before the wait so nothing can be tapped before the talk starts.
	/// </summary>
	IEnumerator scJikansaTalk(int iTalkNo , float fInterVal){
		setButtonColorGray( );
		yield return new WaitForSeconds (fInterVal);
		ctrlTalk (iTalkNo, true, true);
	}

	IEnumerator scFirstAction(){
		yield return new WaitForSeconds (4f);
		ctrlTalk(1,true,true);

	}

	/// <summary>
	/// Fades in, switches to background 2 after 4 s with haikei1 tinted, then plays talk 1 after
	/// another 4 s. If bFirstShowPlaceBg02 is still false, setObjOpteBg2 also schedules talk 46 two
	/// seconds after the switch.
	/// </summary>
	public IEnumerator scStartStg(){

		setBottomObj ("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		setObjBaseBg2 ();
		setObjOpteBg2 ();
		goBg.transform.Find ("haikei1").gameObject.GetComponent<UISprite> ().color = new Color32 (253, 177, 177, 255);
		resetBlackScreenText ();

		yield return new WaitForSeconds (4f);

		ctrlTalk (1, true, true);

	}

	/// <summary>
	/// strArrArg[0] is the number of the talk that just ended. scAutoFadeMoveTalk starts for every
	/// talk, and the listed talks also chain into a follow-up sequence. The branches that set
	/// bEndFooterMenuLock also stop makeTalkMenu from opening the talk menu.
	/// </summary>
	protected override void setEndTalkOption(string[]strArrArg){

		StartCoroutine ("scAutoFadeMoveTalk", strArrArg);

		switch( strArrArg[0].ToString() ){
		case "635":
			// Talk 635 leads to a white fade and then talk 636, six seconds later.
			bEndFooterMenuLock = true;
			setButtonColorGray ();
			StartCoroutine( "scStartTalk" , 636 );
			break;
		case "824":
			StartCoroutine ("scGoToResult");
			break;
		case "680":
			bEndFooterMenuLock = true;
			setButtonColorGray ();
			StartCoroutine( "scStart688Talk" , 688 );
			break;
		case "638":
			bEndFooterMenuLock = true;
			setButtonColorGray ();
			StartCoroutine( "scStart638Talk" , 646 );
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Fades, lays a black backdrop into goStillEvent after 3 s, then plays the given talk after 3
	/// s more, 6 s in all.
	/// </summary>
	IEnumerator scStart638Talk( int iTalk ){
		setBottomObj ("Common/FadeInOut3");
		yield return new WaitForSeconds (3f);
		setBottomObj ("Common/BlackBg",ref goStillEvent);
		yield return new WaitForSeconds (3f);
		ctrlTalk( iTalk , true , true );
	}

	IEnumerator scStart688Talk( int iTalk ){
		setBottomObj ("Common/FadeInOut3");
		yield return new WaitForSeconds (3f);
		setBottomObj ("Common/BlackBg",ref goStillEvent);
		yield return new WaitForSeconds (3f);
		ctrlTalk( iTalk , true , true );
	}

	IEnumerator scStartTalk( int iTalk ){
		setBottomObj ("Common/FadeOutWhiteDepthLow", ref goFadeInOut);
		yield return new WaitForSeconds (3f);
		// Two 3-second waits, so the talk starts 6 s after the white overlay appears.
		yield return new WaitForSeconds (3f);
		ctrlTalk( iTalk , true , true );
	}

	IEnumerator scWhiteFadeInOut( int iTalkNo ){
		setBottomObj ("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
		// Depth 5000 keeps the white overlay above the other UI while it fades.
		goWhiteFade.GetComponent<UISprite> ().depth = 5000;
		twaTmp = goWhiteFade.GetComponent<TweenAlpha> ();
		twaTmp.duration = 2;
		twaTmp.from = 0;
		twaTmp.to = 1;
		// The fade-in lasts 2 s; the reverse is then given 8 s, so the talk starts 10 s after the
		// overlay was created.
		yield return new WaitForSeconds (2f);
		twaTmp.PlayReverse();
		twaTmp.duration = 8;
		yield return new WaitForSeconds (8f);

		// Clearing the field after Destroy lets later code see that no white overlay is active.
		Destroy (goWhiteFade);
		goWhiteFade = null;

		ctrlTalk (iTalkNo, true, true);
	}

	IEnumerator scWhiteLowFadeInOut( int iTalkNo ){
		setBottomObj ("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
		// Unlike scWhiteFadeInOut, this keeps the overlay in place after the talk starts.
		yield return new WaitForSeconds (3f);
		ctrlTalk (iTalkNo, true, true);
	}

	IEnumerator scBg02Blood(){
		yield return new WaitForSeconds (3f);
		goBg.transform.Find ("haikei1").gameObject.SetActive (false);
		goBg.transform.Find ("haikei2").gameObject.SetActive (true);
	}

	/// <summary>
	/// Taps count only while the search menu is open. Names fall into two groups: background
	/// objects, which open a zoom view with setBgZm, and zoom sprites or colliders, which play
	/// "button" and a numbered talk.
	/// </summary>
	protected override void setBgCollider(string[] strArrArgs ){

		if (!bSearchMenuOpen) {
			return;
		}

		switch( strArrArgs[0].ToString() ){
		case "Toriiue":
			break;
		case "ZmHidariHasira":
			setBgZm ("bg_torii_zmhashira_hidari");
			break;
		case "bg_torii_zmhashira_hidari":
			AudioManager.instance._Play("button");
			ctrlTalk(534,true,true);
			break;
		case "ZmMigiHasira":
			setBgZm ("bg_torii_zmhashira_migi");
			// setBgZm creates goZmBg, so adjustments to the zoom's children must come after it.
			goZmBg.transform.Find("tuta").gameObject.SetActive(false);
			break;
		case "bg_torii_zmhashira_migi":
			AudioManager.instance._Play("button");
			ctrlTalk(526,true,true);
			break;
		case "ZmKanban":
			setBgZm ("bg_torii_zmkanban");
			goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
			goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
			goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
			// Turns off the zoom's own collider so only the child colliders made active here
			// respond.
			goZmBg.transform.GetComponent<BoxCollider>().enabled = false;
			break;
		case "Singaku":
			AudioManager.instance._Play("button");
			ctrlTalk(518,true,true);
			break;
		case "yuraiCol":
			AudioManager.instance._Play("button");
			ctrlTalk(550,true,true);
			break;
		case "annaizuCol":
			AudioManager.instance._Play("button");
			ctrlTalk(562,true,true);
			break;
		case "KomainuHidari":
			setBgZm ("bg_sandou_zmun");
			goZmBg.transform.Find("Un_memoue").gameObject.SetActive(false);
			goZmBg.transform.Find("Migime").gameObject.SetActive(true);
			goZmBg.transform.Find("Hidarime").gameObject.SetActive(true);
			break;
		case "KomainuMigi":
			setBgZm ("bg_sandou_zma");
			goZmBg.transform.Find("kuti").gameObject.SetActive(false);
			break;
		case "Zma_match":
			goBg.transform.Find ("Match").gameObject.SetActive (false);
			break;
		case "bg_sandou_zmun":
			AudioManager.instance._Play("button");
			ctrlTalk (152, true, true);
			break;
		case "bg_sandou_zma":
			AudioManager.instance._Play("button");
			ctrlTalk ( 141 , true , true );
			break;
		case "Sahou":
			setBgZm ("bg_tyouzuya_zmtukaikata");
			break;
		case "bg_tyouzuya_zmtukaikata":
			AudioManager.instance._Play("button");
			ctrlTalk ( 124 , true , true );
			break;
		case "Tyouzubati":
			// Volume is raised only when the water loop is already playing; setTyouzuZmWater then
			// plays it again regardless.
			if (AudioManager.instance.isPlaySound ("water")) {
				AudioManager.instance.chageVolume ("water", 0.7f);
			}
			setBgZm ("bg_tyouzuya_zmoke");
			setTyouzuZmWater ();
			setTyouzuZmKomainu ();
			// This zoom also shows the cancel button and marks a zoom as selected, which the other
			// setBgZm cases do not do here.
			GC_GameManager.goZmBgCancel.SetActive(true);
			GC_GameManager.bZmBgSelect = true;
			break;
		case "TyouzubatiZm":
			AudioManager.instance._Play("button");
			ctrlTalk ( 108 , true , true );
			break;
		case "Jyaguti":
			AudioManager.instance._Play("button");
			ctrlTalk ( 116 , true , true );
			break;
		case "TourouHidari":
			AudioManager.instance._Play("button");
			// The left and right lanterns both lead to talk 169.
			goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
			ctrlTalk ( 169 , true , true );
			break;
		case "TourouMigi":
			AudioManager.instance._Play("button");
			goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
			ctrlTalk (169 , true , true );
			break;
		case "Roumon_kabe":
			AudioManager.instance._Play("button");
			ctrlTalk ( 177 , true , true );
			break;
		case "Roumon_MonCol":
			AudioManager.instance._Play("button");
			ctrlTalk ( 161 , true , true );
			break;
		case "SuzuMigi":
			// Both bells share scStartSuzuGimik, which tells them apart by the "migi" or "hidari"
			// argument.
			StartCoroutine("scStartSuzuGimik","migi");
			break;
		case "SuzuHidari":
			StartCoroutine("scStartSuzuGimik","hidari");
			break;
		case "ZmSaisenBako":
			AudioManager.instance._Play("button");
			setBgZm ("bg_haidenmae_zmsaisenbako");
			break;
		case "Hidenmae_saisenbakosita":
			AudioManager.instance._Play("button");
			string strGalleryCard1Flg = PlayerPrefs.GetString ("GalleryCard1Flg");
			// The mirror can be placed only while item32 is selected and index 7 of
			// GalleryCard1Flg is still "0"; ctrlGetCard sets that index and hides kagamiUse again.
			// Any other case plays talk 208.
			if (strSelectItemName == "item32" && strGalleryCard1Flg.Substring (7, 1) == "0") {
				goZmBg.transform.Find ("kagamiUse").gameObject.SetActive (true);
			} else {
				ctrlTalk (208, true, true);
			}
			break;
		case "Haidenmae_saisenbako":
			AudioManager.instance._Play("button");
			ctrlTalk (194, true, true);
			break;
		case "Higanmemo1":
			ctrlGetItem(new string[] {"item20"});
			break;
		case "Massya_Torii":
			AudioManager.instance._Play("button");
			ctrlTalk (217, true, true);
			break;
		case "Massya_Iwa":
			AudioManager.instance._Play("button");
			ctrlTalk ( 120, true , true );
			break;
		case "Massya_IwaKubomi":
			setBgZm ("bg_massya_zmIwa");
			break;
		case "Massya_kubomi":
			// Selecting item30 shows the charm in the hollow and plays talk 150; without it, talk
			// 139.
			if (strSelectItemName == "item30") {
				AudioManager.instance._Play("button");
				goZmBg.transform.Find("omamori").gameObject.SetActive(true);
				ctrlTalk (150, true, true);
			} else {
				AudioManager.instance._Play("button");
                ctrlTalk (139, true, true);
			}
			break;
		case "Massya_Iwa_Broken":
			StartCoroutine ("scMoveHigan");
			break;
		case "bg_massya_zmIwa" :
			AudioManager.instance._Play("button");
			ctrlTalk ( 351 , true , true );
			break;
		case "Emakakejyo_ZmEma":
			AudioManager.instance._Play("button");
			ctrlTalk (226, true, true);
			break;
		case "Emakakejyo_ZmOmikuji":
			setBgZm ("bg_emakakejyo_zmOmikuji_tyuusen");
			break;
		case "bg_emakakejyo_zmOmikuji":
			AudioManager.instance._Play("button");
			ctrlTalk ( 235, true, true);
			break;
		case "ZmE":
			setBgZm ("bg_haidennai_zme");
			break;
		case "bg_haidennai_zme":
			AudioManager.instance._Play("button");
			ctrlTalk ( 246 , true , true );
			break;
		case "ZmTakatuki":
			setBgZm ("bg_haidennai_zmtakatuki");
			break;
		case "bg_haidennai_zmtakatuki":
			// Flips the stand from sprite 1 to sprite 2 only once; taps after the flip do nothing.
			if(goZmBg.GetComponent<UISprite>().spriteName == "bg_haidennai_zmtakatuki1"){
				AudioManager.instance._Play("button");
				goZmBg.GetComponent<UISprite>().spriteName = "bg_haidennai_zmtakatuki2";
			}
			break;
		case "ZmTansu":
			setBgZm ("bg_haidennai_zmtansu");
			// The left dials are fixed at 9-5-9 with their colliders off. The right dials are
			// shown reading 1-3-5, also with colliders off.
			goZmBg.transform.Find("numberLeft1").GetComponent<UISprite>().spriteName = "number9";
			goZmBg.transform.Find("numberLeft2").GetComponent<UISprite>().spriteName = "number5";
			goZmBg.transform.Find("numberLeft3").GetComponent<UISprite>().spriteName = "number9";
			goZmBg.transform.Find("numberLeft1").GetComponent<BoxCollider>().enabled = false;
			goZmBg.transform.Find("numberLeft2").GetComponent<BoxCollider>().enabled = false;
			goZmBg.transform.Find("numberLeft3").GetComponent<BoxCollider>().enabled = false;
			goZmBg.transform.Find("numberRight1").gameObject.SetActive(true);
			goZmBg.transform.Find("numberRight2").gameObject.SetActive(true);
			goZmBg.transform.Find("numberRight3").gameObject.SetActive(true);
			goZmBg.transform.Find ("Board").gameObject.SetActive (true);
			goZmBg.transform.Find("numberRight1").GetComponent<UISprite>().spriteName = "number1";
			goZmBg.transform.Find("numberRight2").GetComponent<UISprite>().spriteName = "number3";
			goZmBg.transform.Find("numberRight3").GetComponent<UISprite>().spriteName = "number5";
			goZmBg.transform.Find("numberRight1").GetComponent<BoxCollider>().enabled = false;
			goZmBg.transform.Find("numberRight2").GetComponent<BoxCollider>().enabled = false;
			goZmBg.transform.Find("numberRight3").GetComponent<BoxCollider>().enabled = false;
			break;
		case "TansuMigi":
			AudioManager.instance._Play("katan");
			goZmBg.transform.Find("TansuMigiNaka").gameObject.SetActive(true);
			break;
		case "TansuHidari":
			AudioManager.instance._Play("katan");
			goZmBg.transform.Find("TansuHidariNaka").gameObject.SetActive(true);
		    break;
		case "Tobira":
			AudioManager.instance._Play("button");
			// Opening the door switches to view "2" through moveView.
			moveView (new string[]{"2"});
			break;
		case "ZmSekizouHidari":
			setBgZm ("bg_hondennai_zmSekizouHidari");
			break;
		case "bg_hondennai_zmSekizouHidariCol":
			AudioManager.instance._Play("button");
			ctrlTalk (34, true, true);
			break;
		case "ZmSekizouMigi":
			setBgZm ("bg_hondennai_zmSekizouMigi");
			goZmBg.transform.Find("brokenSekizou").gameObject.SetActive(true);
			goZmBg.transform.Find("bg_hondennai_zmSekizouMigiCol").gameObject.GetComponent<UISprite>().spriteName = "";
			break;
		case "bg_hondennai_zmSekizouMigiCol":
			AudioManager.instance._Play("button");
			ctrlTalk (23, true, true);
			break;
		case "Oonusa":
			// Collects item28 and saves item28get; bItem28Get stops setObjOpteBg2 from showing the
			// pickup again.
			ctrlGetItem (new string[]{ "item28" });
			PlayerPrefs.SetString ("item28get" , "1");
			bItem28Get = true;
			break;
		case "Higanbanahatake":
			AudioManager.instance._Play("button");
			ctrlTalk (313, true, true);
			break;
		case "ZmIke":
			setBgZm ("bg_higannoniwa_zmike");
			break;
		case "ZmOhaka":
			AudioManager.instance._Play("button");
			setBgZm ("bg_higannoniwa_zmhaka");
			// The mirror starts hidden in this zoom; the "kagami" collider case grants item32.
			goZmBg.transform.Find ("kagami").gameObject.SetActive (false);

			string strCard1Flg = PlayerPrefs.GetString ("GalleryCard1Flg");
			// The card soil covers the card only while card 7 is neither held this session nor
			// saved at index 6 of GalleryCard1Flg.
			if( !bCardItem7 && strCard1Flg.Substring(6,1) == "0"){
				goZmBg.transform.Find ("CardTuti").gameObject.SetActive (true);
				goZmBg.transform.Find ("CardMayuko1").gameObject.SetActive (false);
			}

			break;
		case "bg_higannoniwa_zmike":
			AudioManager.instance._Play("button");
			if (bArchiveItem7) {
				ctrlTalk (756, true, true);
			} else {
				ctrlTalk (303, true, true);
			}
			break;
		case "kagami":
			ctrlGetItem (new string[]{ "item32" });
			break;
		case "isi":
			AudioManager.instance._Play("button");
			ctrlTalk (330, true, true);
			break;
		case "Gake":
			AudioManager.instance._Play("button");
			ctrlTalk (322, true, true);
			break;
		case "archive_05":
			// Clears objects tagged "Archive" before talk 324.
			MyMethod.setDestroyTag("Archive");
			AudioManager.instance._Play("button");
			ctrlTalk (324, true, true);
			break;
		case "CardOnTuti":
			// Fades the soil away and disables its collider so the tap cannot repeat, then shows
			// the card underneath.
			goZmBg.transform.Find ("CardTuti").gameObject.GetComponent<TweenAlpha> ().enabled = true;
			goZmBg.transform.Find ("CardTuti").gameObject.GetComponent<BoxCollider> ().enabled = false;
			goZmBg.transform.Find ("CardMayuko1").gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// iNowBg is set before the fade so that setObjBg, called after the 3-second fade, builds
	/// background 11; that in turn can trigger the first garden talk.
	/// </summary>
	IEnumerator scMoveHigan(){
		AudioManager.instance._Play ("walk");

		iNowBg = 11;

		if (bCharaStandBg) {
			resetStandChara ();
			bCharaStandBg = false;
		}

		setBottomObj ("Common/FadeInOut3" , ref goFadeInOut);
		yield return new WaitForSeconds(3f);

		if (bSearchMenuOpen) {
			// Closes the search menu if it is open, since the tap that led here came from search
			// mode.
			closeFooterMenu (new string[]{ "Search", "" });
		}
		setObjBg ();
		GC_GameManager.goFooter.SetActive (true);
	}

	IEnumerator scStartSekizouInKey(){
		goZmBg.transform.Find ("higanbana").gameObject.SetActive (true);
		goZmBg.transform.Find("bg_hondennai_zmSekizouMigiCol").gameObject.GetComponent<TweenAlpha> ().enabled = true;
		goZmBg.transform.Find ("SekizouHikaru").gameObject.SetActive (true);
		// Uses up item34: it leaves the held list and its icon clone is destroyed, and the key
		// appears one second later.
		listStrItem.Remove ("item34");
		Destroy (GameObject.Find ("item34icon(Clone)"));
		goZmBg.transform.Find ("brokenSekizou").gameObject.SetActive (true);


		yield return new WaitForSeconds (1f);

		goZmBg.transform.Find ("key").gameObject.SetActive (true);
	}

	IEnumerator scYogoreFuku(){
		// Input stays blocked during the 2-second fade, while item16 is used up.
		GC_GameManager.goAllNotActive.SetActive (true);
		goZmBg.transform.Find ("yotumegami").gameObject.GetComponent<TweenAlpha> ().enabled = true;
		listStrItem.Remove ("item16");

		Destroy (GameObject.Find ("item16icon(Clone)"));

		yield return new WaitForSeconds (2f);

		// Restores the same zoom state that the ZmKanban case sets up, and removes the dirt from
		// the main torii.
		goZmBg.transform.Find ("medamaCol").gameObject.SetActive (true);
		goZmBg.transform.Find ("yuraiCol").gameObject.SetActive (true);
		goZmBg.transform.Find ("yotumegami").gameObject.SetActive (false);
		goBg.transform.Find ("Torii_Yogore").gameObject.SetActive (false);

		GC_GameManager.goAllNotActive.SetActive (false);

		ctrlTalk (658, true, true);
	}

	bool chkSuzuGimik( string strEyeStatus ){

		return false;
	}

	IEnumerator scStartSuzuGimik( string strSuzuName){

		AudioManager.instance._Play ("hontubo");

		// Both bell tweens are fetched on every call, whichever bell was tapped.
		twpTmp = goBg.transform.Find ("SuzuMigi").gameObject.GetComponent<TweenPosition> ();
		twpTmp2 = goBg.transform.Find ("SuzuHidari").gameObject.GetComponent<TweenPosition> ();

		if (strSuzuName == "migi") {
			// A right-bell tap is ignored while its tween is still running, so it cannot restart
			// mid-swing.
			if (twpTmp.enabled) {
				yield break;
			}
			twpTmp.ResetToBeginning ();
			twpTmp.enabled = true;
			yield return new WaitForSeconds (2f);

			twpTmp = goBg.transform.Find ("SuzuMigi").gameObject.GetComponent<TweenPosition> ();
			twpTmp.enabled = false;
		
		} else if (strSuzuName == "hidari") {
			twpTmp2.ResetToBeginning ();
			// Turning the left tween off and then on restarts it from the beginning even if it is
			// already running.
			twpTmp2.enabled = false;
			twpTmp2.enabled = true;
			yield return new WaitForSeconds (2f);

			twpTmp2 = goBg.transform.Find ("SuzuHidari").gameObject.GetComponent<TweenPosition> ();
			twpTmp2.enabled = false;

		}
		// After the swing, the temporary references are cleared and input is released.
		tmpNull();
		GC_GameManager.goAllNotActive.SetActive (false);
	}

	/// <summary>
	/// The zoomed guardian statues get their final sprites, and their colliders are disabled so
	/// they no longer respond.
	/// </summary>
	void setTyouzuZmKomainu(){
		goZmBg.transform.Find ("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
		goZmBg.transform.Find ("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";

		goZmBg.transform.Find ("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
		goZmBg.transform.Find ("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
	}

	void setTyouzuZmWater(){
		AudioManager.instance._Play ("water");
		goZmBg.transform.Find ("ZmWater").gameObject.SetActive (true);
		goZmBg.transform.Find ("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
	}

	/// <summary>
	/// Plays the wrong-item line for characters 40, 03 and 06; any other id plays nothing.
	/// </summary>
	void setItemWrongTalk( string strCharaNum ){
		switch( strCharaNum ){
		case "40":
			ctrlTalk (832, true, true);
			break;
		case "03":
			ctrlTalk (848, true, true);
			break;
		case "06":
			ctrlTalk (858, true, true);
			break;
		default:
			break;
		}
	}

	bool setItemToChara( string strCharaNum ){

		return false;
	}

	/// <summary>
	/// If the file menu is open with no item selected (empty or null), the tap does nothing. If an
	/// item is selected, setItemToChara gets the first chance and otherwise a wrong-item talk
	/// plays. While that talk is marked active, the next tap on a standing character resets it with
	/// setCharaAllProcess instead of opening the talk menu.
	/// </summary>
	protected override void setCharaTap( string[] strCharaNum ){

		if (bFileMenuOpen) {
			if (strSelectItemName == "" || strSelectItemName == null) {
				return;
			}
		}

		if( bFileMenuOpen && strSelectItemName != "" ){
			AudioManager.instance._Play("button");
			if (setItemToChara (strCharaNum [0])) {
				return;
			}
			setItemWrongTalk (strCharaNum [0]);
			bItemWrongTalking = true;
			strTalkingChara = strCharaNum [0].ToString ();
			return;
		}

		if (bCharaStandBg && bItemWrongTalking) {
			setCharaAllProcess (strCharaNum [0]);
			bItemWrongTalking = false;
			bDestroyZmItemTalking = false;
			return;
		}

		makeTalkMenu (strCharaNum [0]);
	}

	/// <summary>
	/// Blocked once an ending sequence has set bEndFooterMenuLock. It adds the talk menu above a
	/// mask at depth 83 and hides the footer, which setTalkMenuSelect shows again.
	/// </summary>
	void makeTalkMenu( string strCharaNum ){

		if (bEndFooterMenuLock) {
			return;
		}

		AudioManager.instance._Play("button");
		setBottomObj ("Common/TalkMenu", ref goTalkMenu);
		GC_GameManager.goMask.SetActive (true);
		GC_GameManager.goMask.GetComponent<UISprite> ().depth = 83;
		// If another character is already talking while standing, the standing sprite is swapped
		// to the newly tapped one.
		if (bCharaStandBg && bTalkingChara) {
			resetStandChara ();
			setStandChara (strCharaNum);
		}

		bTalkingChara = true;
		GC_GameManager.goFooter.SetActive (false);

		switch( strCharaNum ){

		case "06":
			makeQuestion ("06");
			setChkOn ("06");
			break;
		case "40":
			makeQuestion ("40" );
			setChkOn ("40");
			break;
		case "03":
			makeQuestion ("03");
			setChkOn ("03");
			break;
		default:
			break;
		}

		strTalkingChara = strCharaNum.ToString ();
	}

	/// <summary>
	/// Each option is bound to setTalkMenuSelect with its option number and the character id.
	/// Character 40 gets a third option only when its status is "1100" or "1110" and both other
	/// statuses are "1100", the same condition that chkEvent uses to latch bSayounaraTalk.
	/// </summary>
	void makeQuestion( string strCharaName ){
		switch( strCharaName ){
		case "40":
			chkComment("40");
			goTmp = goTalkMenu.transform.Find ("Talk1").gameObject;
			goTmp2 = goTalkMenu.transform.Find ("Talk2").gameObject;

			goTalkMenu.transform.Find("Talk1").gameObject.SetActive (true);
			goTalkMenu.transform.Find("Talk2").gameObject.SetActive (true);

			goTmp.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "Yotsume God";
			goTmp2.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "Thank you.";

			MyMethod.setBm (ref goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "1" , strCharaName } , false);
			MyMethod.setBm (ref goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "2" , strCharaName } , false);

			if (strImigoTalkStatus == "1100" || strImigoTalkStatus == "1110") {
				if (strKuroSiroTalkStatus == "1100" && strTagataTalkStatus == "1100") {
					goTmp3 = goTalkMenu.transform.Find ("Talk3").gameObject;
					goTalkMenu.transform.Find ("Talk3").gameObject.SetActive (true);

					goTmp3.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "Goodbye.";

					MyMethod.setBm (ref goTmp3, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "3" , strCharaName } , false);
				}
			}

			break;
		case "03":
			chkComment("03");
			goTmp = goTalkMenu.transform.Find ("Talk1").gameObject;
			goTmp2 = goTalkMenu.transform.Find ("Talk2").gameObject;

			goTalkMenu.transform.Find("Talk1").gameObject.SetActive (true);
			goTalkMenu.transform.Find("Talk2").gameObject.SetActive (true);

			goTmp.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "You helped me...";
			goTmp2.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "Yuma";

			MyMethod.setBm (ref goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "1" , strCharaName } , false);
			MyMethod.setBm (ref goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "2" , strCharaName } , false);

			break;
		case "06":
			chkComment("06");
			goTmp = goTalkMenu.transform.Find ("Talk1").gameObject;
			goTmp2 = goTalkMenu.transform.Find ("Talk2").gameObject;

			goTalkMenu.transform.Find("Talk1").gameObject.SetActive (true);
			goTalkMenu.transform.Find("Talk2").gameObject.SetActive (true);

			goTmp.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "Kuro";
			goTmp2.transform.Find ("uilTalk").gameObject.GetComponent<UILabel> ().text = "Shiro";

			MyMethod.setBm (ref goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "1" , strCharaName } , false);
			MyMethod.setBm (ref goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]{ "2" , strCharaName } , false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Reads the status string one character per option: a "1" at index i ticks option i+1, so
	/// "1100" ticks Talk1 and Talk2. It relies on the goTmp fields set by makeQuestion, so it must
	/// be called after makeQuestion.
	/// </summary>
	void setChkOn( string strCharaName ){

		switch( strCharaName){
		case "40":
			if (strImigoTalkStatus.Substring (0, 1) == "1") {
				goTmp.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strImigoTalkStatus.Substring (1, 1) == "1") {
				goTmp2.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strImigoTalkStatus.Substring (2, 1) == "1") {
				goTmp3.transform.Find ("chk").gameObject.SetActive (true);
			}
			break;
		case "03":
			if (strTagataTalkStatus.Substring (0, 1) == "1") {
				goTmp.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strTagataTalkStatus.Substring (1, 1) == "1") {
				goTmp2.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strTagataTalkStatus.Substring (2, 1) == "1") {
				goTmp3.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strTagataTalkStatus.Substring (3, 1) == "1") {
				goTmp4.transform.Find ("chk").gameObject.SetActive (true);
			}
			break;
		case "06":
			if (strKuroSiroTalkStatus.Substring (0, 1) == "1") {
				goTmp.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strKuroSiroTalkStatus.Substring (1, 1) == "1") {
				goTmp2.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strKuroSiroTalkStatus.Substring (2, 1) == "1") {
				goTmp3.transform.Find ("chk").gameObject.SetActive (true);
			}
			if (strKuroSiroTalkStatus.Substring (3, 1) == "1") {
				goTmp4.transform.Find ("chk").gameObject.SetActive (true);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Plays the talk for a used item28 or item33, then rebinds the Reset button of whichever menu
	/// started the talk so that it closes that menu with "SoundOn".
	/// </summary>
	protected override void destroyZmItemTalkOpt(string[] strArrArgs){

		switch( strArrArgs[0].ToString() ){
		case "item28":
			ctrlTalk (80, true, true);
			break;
		case "item33":
			ctrlTalk (96, true, true);
			break;
		}

		if (bSearchModeTalking) {
			goTmp2 = GC_GameManager.goSearchMenu.transform.Find ("Reset").gameObject;
			MyMethod.setBm (ref goTmp2, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[]{ "Search" , "SoundOn" } , false);
		} else if (bFileModeTalking) {
			goTmp2 = GC_GameManager.goFileMenu.transform.Find ("Reset").gameObject;
			MyMethod.setBm (ref goTmp2, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[]{ "File" , "SoundOn" } , false);
		}
	}

	/// <summary>
	/// Removes the talk menu and brings back the footer. It then plays the talk chosen by the
	/// option number and character id, and records the option in that character's status with
	/// setStatusChage. Option 3 exists only for character 40.
	/// </summary>
	protected override void setTalkMenuSelect( string[] strArrArgs ){

		AudioManager.instance._Play("button");
		Destroy (goTalkMenu);
		goTalkMenu = null;
		GC_GameManager.goFooter.SetActive (true);

		switch (strArrArgs [0].ToString ()) {
		case "1":

			if (strArrArgs [1].ToString () == "40") {
				ctrlTalk (397, true, true);
				strImigoTalkStatus = setStatusChage (strImigoTalkStatus, 1);
			} else if (strArrArgs [1].ToString () == "03") {
				ctrlTalk (456, true, true);
				strTagataTalkStatus = setStatusChage (strTagataTalkStatus, 1);
			} else if( strArrArgs[1].ToString() == "06" ){
				ctrlTalk (364, true, true);
				strKuroSiroTalkStatus = setStatusChage (strKuroSiroTalkStatus, 1);
			}
			break;
		case "2":
			if (strArrArgs [1].ToString () == "40") {
				ctrlTalk (431, true, true);
				strImigoTalkStatus = setStatusChage (strImigoTalkStatus, 2);
			} else if (strArrArgs [1].ToString () == "03") {
				ctrlTalk (479, true, true);
				strTagataTalkStatus = setStatusChage (strTagataTalkStatus, 2);
			} else if (strArrArgs [1].ToString () == "06") {
				ctrlTalk (381, true, true);
				strKuroSiroTalkStatus = setStatusChage (strKuroSiroTalkStatus, 2);
			}
			break;
		case "3":
			if (strArrArgs [1].ToString () == "40") {
				ctrlTalk (875, true, true);
				strImigoTalkStatus = setStatusChage (strImigoTalkStatus, 3);
			}
			break;
		default:
			break;
		}
	}

	protected override void resetBgZmOpt(){

		// Dial counters restart at 0 each time a zoom is closed, and the water goes back to its
		// quiet 0.2 volume.
		iDaiyaruCounterOne = 0;
		iDaiyaruCounterTwo = 0;
		iDaiyaruCounterThree = 0;
		setWaterVolume (0.2f);
	}

	IEnumerator setQuestionAns( string[] strArrArgs ){

		AudioManager.instance._Play("button");

		// Highlights the chosen answer, named "Ans" plus its number, and blocks input for one
		// second.
		goQuestionMenu.transform.Find ("Ans" + strArrArgs [0].ToString ()).gameObject.GetComponent<TweenColor> ().enabled = true;
		GC_GameManager.goAllNotActive.SetActive (true);

		yield return new WaitForSeconds (1.0f);
		GC_GameManager.goAllNotActive.SetActive (false);

		Destroy (goQuestionMenu);
		goQuestionMenu = null;

		GC_GameManager.C_TalkObj.goParrent.SetActive (false);

		// Branches on the exact question text shown in uilFullLabel; "I……" and "I………" differ only
		// in the number of ellipsis characters. Only answers 3 and 4 lead anywhere.
		switch( GC_GameManager.uilFullLabel.text ){
		case "Will you get out of the shrine?":
			if (strArrArgs [0].ToString () == "3") {
				ctrlTalk (595, true, true);
			} else if (strArrArgs [0].ToString () == "4") {
				ctrlTalk (582, true, true);
			}
			break;
		case "I……":
			if (strArrArgs [0].ToString () == "3") {
				// On this question the answer picks ending 9 or 8; the menus are locked first so
				// nothing else can be opened during the transition.
				bEndFooterMenuLock = true;
				setButtonColorGray();
				StartCoroutine(scGoToEnding(9,true));
			} else if (strArrArgs [0].ToString () == "4") {
				bEndFooterMenuLock = true;
				setButtonColorGray();
				StartCoroutine(scGoToEnding(8,true));
			}
			break;
		case "I………":
			if (strArrArgs [0].ToString () == "3") {
				// Any open zoom is closed before the follow-up talk.
				if (goZmBg != null) {
					resetBgZm ();
				}
				ctrlTalk (776, true, true);
			} else if (strArrArgs [0].ToString () == "4") {
				if (goZmBg != null) {
					resetBgZm ();
				}
				ctrlTalk (767, true, true);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each press advances one dial through 0-9 and wraps, so 9 becomes 10 and is reset to 0,
	/// showing "number0". The code is checked only after all three dials have been pressed at least
	/// once. It opens when dial 1 reads 1, dial 2 reads 3 and dial 3 reads 5.
	/// </summary>
	public void setDaiyaruNum( string[] strArrArgs ){

		AudioManager.instance._Play ("safebutton");

		switch( strArrArgs[0] ){
		case "3":
			iDaiyaruCounterThree++;
			if (iDaiyaruCounterThree == 10) {
				iDaiyaruCounterThree = 0;
			}
			goZmBg.transform.Find ("numberRight3").GetComponent<UISprite> ().spriteName = "number" + iDaiyaruCounterThree.ToString ();
			bDaiyaruThree = true;
			break;
		case "2":
			iDaiyaruCounterTwo++;
			if (iDaiyaruCounterTwo == 10) {
				iDaiyaruCounterTwo = 0;
			}
			goZmBg.transform.Find ("numberRight2").GetComponent<UISprite> ().spriteName = "number" + iDaiyaruCounterTwo.ToString ();
			bDaiyaruTwo = true;
			break;
		case "1":
			iDaiyaruCounterOne++;
			if (iDaiyaruCounterOne == 10) {
				iDaiyaruCounterOne = 0;
			}
			goZmBg.transform.Find ("numberRight1").GetComponent<UISprite> ().spriteName = "number" + iDaiyaruCounterOne.ToString ();
			bDaiyaruOne = true;
			break;
		default:
			break;
		}
		if (!bDaiyaruThree || !bDaiyaruTwo || !bDaiyaruOne) {
			return;
		}
		if (iDaiyaruCounterOne == 1 && iDaiyaruCounterTwo == 3 && iDaiyaruCounterThree == 5) {
			StartCoroutine ("scDaiyaruLockOpen");
		}

	}

	/// <summary>
	/// Blocks input for the half-second unlock sound, then reveals the drawer contents and sets
	/// bDaiyaruLockOpen.
	/// </summary>
	IEnumerator scDaiyaruLockOpen( ){
		GC_GameManager.goAllNotActive.SetActive (true);
		AudioManager.instance._Play ("keyopen");
		yield return new WaitForSeconds (0.5f);
		goZmBg.transform.Find ("TansuMigiNaka").gameObject.SetActive (true);
		goZmBg.transform.Find ("Higanbana").gameObject.SetActive (true);

		bDaiyaruLockOpen = true;
		GC_GameManager.goAllNotActive.SetActive (false);
	}

	IEnumerator scSuzuGimikKiajyo( ){

		// Input is blocked here and not released inside this coroutine.
		GC_GameManager.goAllNotActive.SetActive (true);
		AudioManager.instance._Play ("keyopen");
		yield return new WaitForSeconds (0.5f);
		ctrlTalk (631, true, true);
	}

	/// <summary>
	/// Order matters: the old standing character is cleared before the new one is placed, and the
	/// comment indicator is refreshed for the new one.
	/// </summary>
	protected override void setCharaAllProcess( string strCharaNum ){
		resetStandChara ();
		setStandChara (strCharaNum);
		chkComment (strCharaNum);
	}

	protected override void setItemGousei( string[] strArrArgs){

		// With no item selected, taps on items are ignored; only item28 applied to item17
		// combines.
		if (strSelectItemName == "") {
			return;
		}

		switch( strArrArgs[0].ToString() ){
		case "item17":
			if (strSelectItemName == "item28") {
				StartCoroutine ("scItem17Gousei");
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Over a 2-second effect, item17 is used up: its icon, zoom view and list entry are removed
	/// and both selection flags are cleared. item33 is then granted and saved as item33get, and the
	/// item box is rebuilt.
	/// </summary>
	IEnumerator scItem17Gousei(){

		GC_GameManager.goAllNotActive.SetActive (true);
		setEffect ("f");
		goEffect.GetComponent<TweenAlpha> ().duration = 2.0f;
		AudioManager.instance._Play ("oonusa");
		yield return new WaitForSeconds (2f);
		AudioManager.instance._Play ("get");
		Destroy (GameObject.Find( "item17icon(Clone)" ));
		Destroy (GameObject.Find( "ZmItem_item17(Clone)" ));
		listStrItem.Remove ("item17");
		GC_GameManager.bZmItemSelect = false;
		GC_GameManager.bItemSelect = false;
		ctrlGetItem (new string[]{ "item33" });
		MyMethod.setDestroyTag ("ItemIcon");
		PlayerPrefs.SetString ("item33get", "1");
		setItemBox ();
		GC_GameManager.goAllNotActive.SetActive (false);
	}

	protected override void chkEvent(){

		// Removes any card still on screen from ctrlGetCard.
		if (goCardItem != null) {
			Destroy (goCardItem);
			goCardItem = null;
		}

		// Latches bSayounaraTalk under the same condition that makeQuestion uses for the farewell
		// option; nothing here resets it.
		if (strImigoTalkStatus == "1100" || strImigoTalkStatus == "1110") {
			if (strKuroSiroTalkStatus == "1100" && strTagataTalkStatus == "1100") {
				if (!bSayounaraTalk) {
					bSayounaraTalk = true;
				}
			}
		}
	}

	protected override void ctrlGetCard(string[] strTargetCardItem){
		// The Analytics event uses the card name as key and the second argument as value, and it
		// is sent before the already-held check.
		var myEvent = "Gallery_GetCard";
		var eventParameter = new Dictionary<string, object>() {
			{strTargetCardItem[0],strTargetCardItem[1]},
		};
		Analytics.CustomEvent(myEvent, eventParameter);
		AudioManager.instance._Play("start");

		switch (strTargetCardItem [0]) {
		case "card_souichi":
			// A card already held this session is not shown again.
			if (bCardItem8) {
				break;
			}
			setMiddleObj ("Card/card_souichi", ref goCardItem);
			PlayerPrefs.SetString ("GalleryNew", "1");
			// Only when the second argument is "1" is the card marked held: the saved flag at
			// index 7 is updated, its talk plays and the mirror placement is hidden.
			if (strTargetCardItem [1] == "1") {
				bCardItem8 = true;
				upDateStringPrefs ("GalleryCard1Flg", 7, 9);
				ctrlTalk (903, true, true);
				goZmBg.transform.Find ("kagamiUse").gameObject.SetActive (false);
			}
			if (GC_GameManager.goOverRay.activeSelf) {
				GC_GameManager.goOverRay.SetActive (false);
			}
			break;
		case "card_mayuko":
			if (bCardItem7) {
				break;
			}

			setMiddleObj ("Card/card_mayuko", ref goCardItem);

			PlayerPrefs.SetString ("GalleryNew", "1");
			// Same pattern for this card, using index 6 of the saved flags and hiding the soil and
			// the card underneath in the grave zoom.
			if (strTargetCardItem [1] == "1") {
				bCardItem7 = true;
				upDateStringPrefs ("GalleryCard1Flg", 6, 9);
				ctrlTalk (900, true, true);

				goZmBg.transform.Find ("CardTuti").gameObject.SetActive (false);
				goZmBg.transform.Find ("CardMayuko1").gameObject.SetActive (false);
			}
			if (GC_GameManager.goOverRay.activeSelf) {
				GC_GameManager.goOverRay.SetActive (false);
			}
			break;
		default:
			break;
		}
	}

}
