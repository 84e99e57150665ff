/*
 * Loads the scene's content when the Game scene starts, then handles its UI buttons. On Start it
 * reads the AppManager singleton and takes one of three paths: an ending, a profile or a stage.
 * Each path logs a Unity Analytics custom event and attaches the numbered component for that entry
 * to this same GameObject. The other methods are button callbacks. They toggle sound, fade back to
 * the title through the Load scene, speed up text, and build a hint popup under goMiddleObj whose
 * button is bound by method name to one of the two link openers.
 */
using System.Collections.Generic;
using UnityEngine;
using MyLib;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// ItemManager.Awake uses this to size its held-item, icon and choice arrays, so it must be set
	/// in the Inspector before the scene starts.
	/// </summary>
	public int	iItemMaxNum;

	public UILabel	uilFullLabel;

	public AudioListener	alSound;
	public UISprite			uisSound;

	[HideInInspector]
	public bool		bSound = true;

	[HideInInspector]
	public TalkObj		C_TalkObj = new TalkObj();

	/// <summary>
	/// goMiddleObj is the parent for instantiated popups and zoom items; goTalkCommon must have a
	/// child named "FullLabel" or getTalkObj fails.
	/// </summary>
	public GameObject	goTopObj,
						goBottomObj,
						goMiddleObj,

						goAllNotActive,

						goMask,

						goFooter,
						goFileMenu,
						goSearchMenu,
						goMenuCommon,

						goFileBtn,
						goMoveBtn,
						goSearchBtn,

						goMoveMenu,

						goNowPlacePanel,			//ここにPrefab<NowPlace>を入れる

						goTalkCommon,
						goWindowBack;

	private GameObject	goSceneFadeOut;

	public GameObject	goOverRay,
						goBlackScreen,
						goPopUpBack,
						goHeader,
						goFullBody;

	//顔
	public GameObject	goFace;
	public GameObject	goFaceIcon;
	public GameObject	goFaceFullIcon;
	//目
	public GameObject	goEye;
	public GameObject	goEyeIcon;
	//手
	public GameObject	goHand;

	//着物の色
	public UIAtlas	uiaFullBodyChara_30,
					uiaFullBodyChara_40,
					uiaFullBodyChara_13;

	//私服のアトラス
	public UIAtlas	uiaFullBodyChara_04,
					uiaFullBodyChara_05,
					uiaFullBodyChara_06;

	//紗雪制服のアトラス
	public UIAtlas	uiaFullBodyChara_10,
					uiaFullBodyChara_09,
					uiaFullBodyChara_03;

	//紗雪惣型のアトラス
	public UIAtlas	uiaFullBodyChara_07,
					uiaFullBodyChara_14;

	//結羽のアトラス
	public UIAtlas	uiaFullBodyChara_08;

	//月乃のアトラス
	public UIAtlas	uiaFullBodyChara_12;

	//梨花子、美羽のアトラス
	public UIAtlas	uiaFullBodyChara_27,
					uiaFullBodyChara_28;

	//VisualNovelKit
	public GameObject	goTyperText;

	public UILabel	UilNameRabel;
	public UILabel	UilPlaceNameRabel;

	[HideInInspector]
	public bool	bItemGetNow = false,
				bZmItem = false;

	[HideInInspector]
	public GameObject	goZmItemBg;

	public GameObject	
						goAdButton,
						goAdButton2,

						goBgTitle,
						goStgTitle;

	/// <summary>
	/// bZmItemSelect is set by ItemManager.setZmItem and makes later zoom requests return early
	/// while it stays true.
	/// </summary>
	public bool	bItemSelect = false,		//アイテムを確認中かどうか
				bZmItemSelect = false,		//ズーム時の動きをチェック
				bZmBgSelect = false,		//背景をチェック
				bItemSelectMode = false;	//アイテム調査 新旧判定

	public GameObject	goNamePlate,
						goFadeIn,
						goFade;
	public bool	bEndTalkFlg = false;

	public GameObject	goSkip,
						goTap,
						goTikatika,
						goOdokasiMask,

						goWaku,
						goFogs;

	public GameObject	goSyuukaiTool;

	/// <summary>
	/// ItemManager reaches slot n here at index n - 1, so every slot number it uses must fall
	/// within these four elements.
	/// </summary>
	public GameObject[]	goArrItemSelectBg = new GameObject[4];

	[HideInInspector]
	public bool	bNormalEndClearFlg = false;

	[HideInInspector]
	public bool	bGameOver = false;

	public GameObject	goHonden,
						goHondenmae,
						goHaidennai,
						goHaidenmae,
						goEmakakesyo,
						goRoumon,
						goMassya,
						goTyouzusya,
						goSandou,
						goTorii,
						goHigannoniwa;

	public GameObject	goBackLog;
	public GameObject	goArchiveMenu;
	public GameObject	goArchiveCompRitu;
	public UILabel		uilBackLog;

	public GameObject		goComment,
							goZmBgCancel;

	public GameObject	goDebugText,
						goAppGetBtn,
						goAppGetToLink;

	public string		strChoiceName;

	//debug
	public GameObject		debugEndingNum;

	public bool		bStg7SoredemoSiritai;

	public bool	bStg1Voice = false;

	public bool	bEndingFlg = false;

	public GameObject	goPopUpHint;

	// Use this for initialization
	void Awake () {
	}

	void Start () {

		// Runs before the branches below, so the talk references are set whichever mode returns
		// early.
		getTalkObj();

		// The ending flag is checked first, so it wins when both flags are set; a stage loads only
		// when neither flag is set.
		if(AppManager.instance.bEndingFlg){
			addEDScript();
			return ;
		}

		if(AppManager.instance.bProfileFlg){
			addProfileScript();
			return ;
		}

		addStgScript();
	}

	public void getTalkObj(){
		C_TalkObj.goParrent = goTalkCommon;
		C_TalkObj.goFullLabel = C_TalkObj.goParrent.transform.Find( "FullLabel" ).gameObject;
	}

	void addStgScript()
	{

		string strEventName = "StartStg_Relese";
		// The key joins the number to the name, so stage 3 logs key "StgNum3" with value "3".
		Dictionary<string, object> parameters = new Dictionary<string, object>() {

			{"StgNum" + AppManager.instance.iChallengeStgNum.ToString(), AppManager.instance.iChallengeStgNum.ToString()}
		};

		Analytics.CustomEvent(strEventName, parameters);

		// A number outside 1 to 14 adds no component, and the scene loads with no stage script.
		switch ( AppManager.instance.iChallengeStgNum ) {
			
			case 1:
				this.gameObject.AddComponent( typeof( Stg1 ) );
				break;
			case 2:
				this.gameObject.AddComponent( typeof( Stg2 ) );
				break;
			case 3:
				this.gameObject.AddComponent( typeof( Stg3 ) );
				break;
			case 4:
				this.gameObject.AddComponent( typeof( Stg4 ) );
				break;
			case 5:
				this.gameObject.AddComponent( typeof( Stg5 ) );
				break;		
			case 6:
				this.gameObject.AddComponent( typeof( Stg6));
				break;	
			case 7:
				this.gameObject.AddComponent( typeof( Stg7) );
				break;	
			case 8:
				this.gameObject.AddComponent( typeof( Stg8) );
				break;	
			case 9:
				this.gameObject.AddComponent( typeof( Stg9) );
				break;				
			case 10:
				this.gameObject.AddComponent( typeof( Stg10) );
				break;	
			case 11:
				this.gameObject.AddComponent( typeof( Stg11 ) );
				break;	
			case 12:
				this.gameObject.AddComponent( typeof( Stg12) );
				break;		
			case 13:
				this.gameObject.AddComponent( typeof( Stg13) );
				break;				
			case 14:
				this.gameObject.AddComponent( typeof( Stg14) );
				break;	
		}

	}

	void addEDScript()
	{
		string strEventName = "StartEnding_Relese";
		Dictionary<string, object> parameters = new Dictionary<string, object>() {

			{"EndingNum" + AppManager.instance.iEndingNum.ToString(), AppManager.instance.iEndingNum.ToString()}
		};

		Analytics.CustomEvent(strEventName, parameters);

		// Only 1 to 12 map to an ending component; any other number adds nothing.
		switch ( AppManager.instance.iEndingNum ) {

			case 1:
				this.gameObject.AddComponent( typeof( ED1) );
				break;	
			case 2:
				this.gameObject.AddComponent( typeof( ED2) );
				break;
			case 3:
				this.gameObject.AddComponent( typeof( ED3) );
				break;
			case 4:
				this.gameObject.AddComponent( typeof( ED4) );
				break;
			case 5:
				this.gameObject.AddComponent( typeof( ED5) );
				break;		
			case 6:
				this.gameObject.AddComponent( typeof( ED6) );
				break;	
			case 7:
				this.gameObject.AddComponent( typeof( ED7) );
				break;	
			case 8:
				this.gameObject.AddComponent( typeof( ED8) );
				break;	
			case 9:
				this.gameObject.AddComponent( typeof( ED9) );
				break;				
			case 10:
				this.gameObject.AddComponent( typeof( ED10) );
				break;	
			case 11:
				this.gameObject.AddComponent( typeof( ED11) );
				break;	
			case 12:
				this.gameObject.AddComponent( typeof( ED12) );
				break;	
		}

	}

	void addProfileScript()
	{

		string strEventName = "StartProfile_Relese";
		Dictionary<string, object> parameters = new Dictionary<string, object>() {

			{"ProfileNum" + AppManager.instance.iProfileNum.ToString(), AppManager.instance.iProfileNum.ToString()}
		};

		Analytics.CustomEvent(strEventName, parameters);

		// Only 1 to 9 map to a profile component; any other number adds nothing.
		switch ( AppManager.instance.iProfileNum ) {

			case 1:
				this.gameObject.AddComponent( typeof( Profile1) );
				break;	
			case 2:
				this.gameObject.AddComponent( typeof( Profile2) );
				break;
			case 3:
				this.gameObject.AddComponent( typeof( Profile3) );
				break;
			case 4:
				this.gameObject.AddComponent( typeof( Profile4) );
				break;
			case 5:
				this.gameObject.AddComponent( typeof( Profile5) );
				break;		
			case 6:
				this.gameObject.AddComponent( typeof( Profile6) );
				break;	
			case 7:
				this.gameObject.AddComponent( typeof( Profile7) );
				break;	
			case 8:
				this.gameObject.AddComponent( typeof( Profile8) );
				break;	
			case 9:
				this.gameObject.AddComponent( typeof( Profile9) );
				break;												
		}

	}

	public void setSEOnOff()
	{
		// Unmuting plays the button sound after the volume is raised, so the click is heard;
		// muting changes the sprite silently.
		if ( !bSound ) {
			AudioListener.volume = 1;
			AudioManager.instance._Play( "button" );
			uisSound.spriteName = "establish_sound2"; 
			bSound = true;
		}else{
			AudioListener.volume = 0;
			uisSound.spriteName = "establish_sound1"; 
			bSound = false;
		}
	}

	public void moveTitleScene()
	{
		// goAllNotActive stays active until touchAvailable hides it again.
		goAllNotActive.SetActive( true );
		AudioManager.instance._Play( "button" );
		// The coroutine is started by its name as a string, so renaming scMoveTitleScene stops it
		// from starting without a compile error.
		StartCoroutine( "scMoveTitleScene" );
	}

	/// <summary>
	/// Fades for 4 seconds, then loads Title through the Load scene. Leaving an ending or a short
	/// story midway ends it, so the next Game scene opens a chapter again.
	/// </summary>
	System.Collections.IEnumerator scMoveTitleScene()
	{
		goFade.SetActive( true );
		yield return new WaitForSeconds( 4.0f );
		AppManager.instance.bEndingFlg = false;
		AppManager.instance.bProfileFlg = false;
		AppManager.instance.strLoadScene = "Title";
		AppManager.instance.setMoveScene( "Load" );
	}

	public void setTextSpeedUp()
	{
		// Only the interval is lowered to 0.01; nothing here restores the earlier value.
		goTyperText.GetComponent< TypingText >().fIntervalQ = 0.01f;
	}

	public void changeAfterMovieFlg( bool flg )
	{
	}

	//touch
	public void touchAvailable()
	{
		goAllNotActive.SetActive( false );
		goFadeIn.SetActive( false );
	}

	//About App Get
	private void moveAppGetLink(){
		// Stages 1 to 10 each open their own page; any other stage opens nothing, but the popup is
		// still destroyed below.
		switch (AppManager.instance.iChallengeStgNum) {
		case 1:
			Application.OpenURL("http://appget.com/c/capture/190831/yotsumegami-2/");
			break;
		case 2:
			Application.OpenURL("http://appget.com/c/capture/191798/yotsumegami-3/");
			break;
		case 3:
			Application.OpenURL("http://appget.com/c/capture/191836/yotsumegami-4/");
			break;
		case 4:
			Application.OpenURL("http://appget.com/c/capture/191861/yotsumegami-5/");
			break;
		case 5:
			Application.OpenURL("http://appget.com/c/capture/192203/yotsumegami-6/");
			break;
		case 6:
			Application.OpenURL("http://appget.com/c/capture/193282/yotsumegami-7/");
			break;
		case 7:
			Application.OpenURL("http://appget.com/c/capture/193310/yotsumegami-8/");
			break;
		case 8:
			Application.OpenURL("http://appget.com/c/capture/193577/yotsumegami-9/");
			break;
		case 9:
			Application.OpenURL("http://appget.com/c/capture/193596/yotsumegami-10/");
			break;
		case 10:
			Application.OpenURL("http://appget.com/c/capture/193599/yotsumegami-11/");
			break;
		}
		// The reference is also nulled, so later checks of goPopUpHint == null see the popup as
		// gone.
		Destroy(goPopUpHint);
		goPopUpHint = null;
	}

	private void moveAppGetLinkCommon(){
		Application.OpenURL("http://appget.com/c/capture/194210/yotsumegami-12/");
	}

	private void showMovie(){
	}

	public void ctrlPopUpAfterMovieCM(){

		// Requires goPopUpHint to exist with children "PopUpMessage", "ToHint" and "show"; it
		// changes the popup into its after-movie state.
		goPopUpHint.transform.Find( "PopUpMessage" ).gameObject.GetComponent< UILabel >().text = "Thank you for watching the movie!";
		goPopUpHint.transform.Find( "ToHint" ).gameObject.SetActive( true );
		goPopUpHint.transform.Find( "show" ).gameObject.SetActive( false );
		// The button is bound by method name, so renaming moveAppGetLink or moveAppGetLinkCommon
		// breaks it silently.
		goAppGetToLink = goPopUpHint.transform.Find( "ToHint" ).gameObject;

		// At most one of the three bindings runs. With the ending flag set, the common link is
		// used. In normal play, stage 11 or later also gets the common link, while stage 7 binds
		// moveAppGetLink and opens stage 7's page. With only the profile flag set, nothing is
		// bound.
		if ( AppManager.instance.bEndingFlg ) {
			MyMethod.setBm( ref goAppGetToLink, "moveAppGetLinkCommon", MyDT.EnumBtnTarget.SceneManager ); 
		}

		if ( ( !AppManager.instance.bProfileFlg ) && ( !AppManager.instance.bEndingFlg ) && ( AppManager.instance.iChallengeStgNum >= 11 ) ) {
			MyMethod.setBm( ref goAppGetToLink, "moveAppGetLinkCommon", MyDT.EnumBtnTarget.SceneManager ); 
		}

		if ( ( !AppManager.instance.bProfileFlg ) && ( !AppManager.instance.bEndingFlg ) && ( AppManager.instance.iChallengeStgNum <= 10 ) ) {
			MyMethod.setBm( ref goAppGetToLink, "moveAppGetLink", MyDT.EnumBtnTarget.SceneManager ); 
		}
	}

	//ShortCut
	private void shoPopUpAppGetMovie()
	{
		// Any popup already shown is destroyed first, so the prefab below always builds a new one
		// and only one remains.
		Destroy( goPopUpHint );
		goPopUpHint = null;

		if ( goPopUpHint == null ) {
			setMiddleObj( "Common/ForHintToMove", ref goPopUpHint );
		}
	}

	private void resetPopUpHint()
	{
		// Plays the cancel sound and removes the popup, leaving goPopUpHint null for the next
		// shoPopUpAppGetMovie.
		AudioManager.instance._Play( "cancel" );
		Destroy( goPopUpHint );
		goPopUpHint = null;
	}

	/// <summary>
	/// Writes the new instance through the ref argument and also returns it, so callers may use
	/// either.
	/// </summary>
	protected GameObject setMiddleObj( string strPrefabPath, ref GameObject goObj )
	{
		goObj = MyMethod.setInstantiate( strPrefabPath );
		MyMethod.setParrent( ref goObj, ref goMiddleObj );

		return goObj;
	}

}
