/*
 * Runs the gallery scene. On start it loads a profile CSV, registers sounds and plays the gallery
 * music, then unlocks menu cards from two PlayerPrefs flag strings. Handlers such as showGallery
 * take string-array arguments: they slide the menu and detail panels with tweens, pick a character
 * atlas, set the body, face and eye sprites, and fill profile labels from the CSV row. Popups and
 * help are prefabs created under goMiddleObj. The shared goTmp field carries the popup's button
 * group from setPopUp to setPopUpBtnAddFunc. Scene changes fade out, wait, then ask AppManager to
 * load through the "Load" scene.
 */
using System.Collections;
using UnityEngine;
using MyLib;


public class GalleryManager : MonoBehaviour
{

    //初期化対象オブジェクト
    public GameObject goTopObj;
    public GameObject goBottomObj;
    public GameObject goMiddleObj;
    /// <summary>
    /// Activated during scene transitions and deactivated by touchAvailable.
    /// </summary>
    public GameObject goAllNotActive;
    public GameObject goMask;
    GameObject goSceneFadeOut;
    public GameObject goOverRay;
    public GameObject goBlackScreen;
    public GameObject goPopUpBack;
    public GameObject goFadeIn;
    public GameObject goFade;

    /// <summary>
    /// Scratch references shared across methods. setPopUp leaves goTmp pointing at the popup's
    /// button group, which setPopUpBtnAddFunc then binds, so nothing may overwrite goTmp between
    /// those two calls.
    /// </summary>
    GameObject goTmp;	//汎用GameObject
    GameObject goTmp2;	//汎用GameObject
    GameObject goTmp3;	//汎用GameObject

    //ギャラリー関連
    public GameObject goGalleryMenu;
    public GameObject goGalleryDetail;
    public GameObject goFullBody;
    public GameObject goFace;
    public GameObject goEye;

    /// <summary>
    /// Atlases chosen by setFullBody from the two-digit character number. One atlas feeds the body,
    /// face and eye sprites together.
    /// </summary>
    public UIAtlas uiaFullBodyChara_30;
    public UIAtlas uiaFullBodyChara_40;
    public UIAtlas uiaFullBodyChara_13;
    public UIAtlas uiaFullBodyChara_04;
    public UIAtlas uiaFullBodyChara_05;
    public UIAtlas uiaFullBodyChara_06;
    public UIAtlas uiaFullBodyChara_10;
    public UIAtlas uiaFullBodyChara_09;
    public UIAtlas uiaFullBodyChara_03;
    public UIAtlas uiaFullBodyChara_07;
    public UIAtlas uiaFullBodyChara_14;
    public UIAtlas uiaFullBodyChara_08;
    public UIAtlas uiaFullBodyChara_12;

    public TweenPosition twpTmp;//汎用TweenPotition
    /// <summary>
    /// False until the first showGallery call. That call enables the two TweenPosition components;
    /// later calls replay them with PlayForward instead.
    /// </summary>
    public bool bGalleryShow;//ギャラリー表示フラグ
    public GameObject goCard1on, goCard1off;
    public GameObject goCard2on, goCard2off;

    //プロフィールCSV読み込み用
    public TextAsset taProfileCsvFile;    //CSVファイル読み込み
    public TextAsset taAfterStoryCsvFile;    //CSVファイル読み込み
    /// <summary>
    /// Profile table from MyCSV.CSVLoad. setProfile reads it with the character number as the row
    /// and columns 0 to 8 as the fields.
    /// </summary>
    public string[,] strProfileTmpLoadText;
    public string[,] strAfterStoryTmpLoadText;

    public GameObject goName;          //名前
    public GameObject goNameRoma;      //名前ローマ字
    public GameObject goBrithDay;      //誕生日
    public GameObject goSeiza;         //星座
    public GameObject goAge;           //年齢
    public GameObject goHobby;         //趣味
    public GameObject goFavoriteFood;  //好きな食べ物
    public GameObject goEtc;           //その他
    public GameObject goCard1Set;           //イラスト1選択
    public GameObject goCard2Set;           //イラスト2選択
    public GameObject goShortStoryBtn;           //ショートストーリー
    public GameObject goCharaExplain;      //キャラ説明

    public GameObject goCardCompRitu;           //ギャラリー完成率

    public GameObject goCard2Lock; //イラスト2ロック


    GameObject goHelpGallery;


    /// <summary>
    /// Current face index, 1-based and shared by setFaceUp and setFaceDown. resetGalleryDetail sets
    /// it back to 1.
    /// </summary>
    int iFaceCounter = 1;
    public GameObject goFaceUp;
    public GameObject goFaceDown;
    /// <summary>
    /// Overwritten from the button arguments on every arrow press, so it always matches the
    /// character last bound by showGallery.
    /// </summary>
    int iMaxFaceNum = 0;

    public GameObject goPopUp;	 //汎用ポップアップ

    // Use this for initialization
    void Awake()
    {



    }


    // Use this for initialization
    void Start()
    {

        //----------------------------
        int iChallengeStgNum = AppManager.instance.iChallengeStgNum;
        //----------------------------
        //	プロフィールCSVファイルを読み込む
        //----------------------------

        setProfileCsvData();




        //----------------------------
        //	効果音の設定
        //----------------------------
        AudioManager.instance._SetData("gallery", enumSoundType.BGM, false, 1f, true);
        // Registers each clip name used later by _Play. "gallery" is the BGM and the rest are
        // sound effects; "button" plays at 0.7 volume.
        AudioManager.instance._SetData("cancel", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("button", enumSoundType.SE, false, 0.7f, false);
        AudioManager.instance._SetData("pera", enumSoundType.SE, false, 1f, false);

        // Stops anything still playing from the previous scene before the gallery BGM starts.
        AudioManager.instance._ALLSoundStop();
        AudioManager.instance._Play("gallery");

        //ギャラリーセレクト画面
        makeGallerySelect();
    }

    /// <summary>
    /// Deactivates goAllNotActive and the fade-in object, the same overlay objects that transitions
    /// activate.
    /// </summary>
    public void touchAvailable()
    {
        goAllNotActive.SetActive(false);
        goFadeIn.SetActive(false);
    }


    //--------------------------------------------
    //　ゲーム開始
    //--------------------------------------------
    IEnumerator startGameStart()
    {
        // The flag stays true from the start of the fade until the Load scene is requested, then
        // drops back to false.
        AppManager.instance.bGameStartFlg = true;
        AudioManager.instance._StopEffect("gallery", 3.0f);
        goAllNotActive.SetActive(true);
        goFade.SetActive(true);

        // Waits 4 s, longer than the 3 s BGM fade, before switching scenes.
        yield return new WaitForSeconds(4.0f);

        AppManager.instance.strLoadScene = "Game";
        AppManager.instance.setMoveScene("Load");

        AppManager.instance.bGameStartFlg = false;
    }


    //--------------------------------------------
    //　ギャラリー表示
    //--------------------------------------------
    void showGallery(string[] strArrArgs)
    {
        // Argument layout as used here: [0] character number, [1] menu card number, [2] setteiga
        // sprite suffix, [3] face count.
        AudioManager.instance._Play("pera");

        // A locked card only plays the page sound and opens nothing.
        if (goGalleryMenu.transform.Find("Card" + strArrArgs[1] + "/Lock").gameObject.activeSelf)
        {
            return;
        }

        // Must run before the tweens so the illustration 2 lock and the face arrows match the
        // card's unlock state.
        chkCard2(strArrArgs[1]);

        //--------------------------
        //オブジェクト移動
        //--------------------------
        if (!bGalleryShow)
        {
            goGalleryMenu.GetComponent<TweenPosition>().enabled = true;
            goGalleryDetail.GetComponent<TweenPosition>().enabled = true;
            bGalleryShow = true;
        }
        else if (bGalleryShow)
        {
            goGalleryMenu.GetComponent<TweenPosition>().PlayForward();
            goGalleryDetail.GetComponent<TweenPosition>().PlayForward();
        }
        goGalleryDetail.SetActive(true);
        // Cancels a pending scResetChara from an earlier close. Otherwise its 0.5 s timer could
        // null the atlases that setFullBody is about to assign.
        StopCoroutine("scResetChara");

        // setFullBody assigns the atlas first; the sprite names set by setBody and setFace are
        // names within that atlas.
        setFullBody(strArrArgs[0]);
        setBody(strArrArgs[0]);
        setFace("1", strArrArgs[0]);
        setProfile(strArrArgs[0]);
        setSetteiga(strArrArgs[2]);

        // Binds the face arrows with [0] the character number and [1] the face count. setFaceUp
        // and setFaceDown read their arguments in that order.
        MyLib.MyMethod.setBm(ref goFaceUp, "setFaceUp", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { strArrArgs[0], strArrArgs[3] });
        MyLib.MyMethod.setBm(ref goFaceDown, "setFaceDown", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { strArrArgs[0], strArrArgs[3] });

    }
    //--------------------------------------------
    //　イラスト２チェック
    //--------------------------------------------
    void chkCard2(string strBtnNum)
    {
        // Reads the menu card's CardNum2On marker, which makeGallerySelect activates when both
        // illustrations are unlocked.
        goTmp = goGalleryMenu.transform.Find("Card" + strBtnNum).gameObject;
        if (goTmp.transform.Find("CardNum2On").gameObject.activeSelf)
        {
            goCard2Lock.SetActive(false);
            goFaceUp.SetActive(true);
            goFaceDown.SetActive(true);
        }
        else
        {
            // The arrows are not hidden here. resetGalleryDetail hides them when the detail panel
            // closes.
            goCard2Lock.SetActive(true);
        }

    }
    //-----------------------
    // ギャラリーセレクト作成
    //-----------------------
    void makeGallerySelect()
    {

        // Counts unlocked illustrations, two per card, which gives the "/18" total for nine cards.
        int iTmpSetCounter = 0;//汎用カウンター(何枚ギャラリー解禁されたか)

        // Each string holds one character per card: GalleryCard1Flg marks illustration 1 and
        // GalleryCard2Flg marks illustration 2, with "1" meaning unlocked.
        string strKidokuFlgTmp = PlayerPrefs.GetString("GalleryCard1Flg");
        string strNextFlgTmp = PlayerPrefs.GetString("GalleryCard2Flg");

        if (strKidokuFlgTmp == "" || strKidokuFlgTmp == null)
        {
            // A missing key counts as nine locked cards.
            strKidokuFlgTmp = "000000000";
        }
        if (strNextFlgTmp == "" || strNextFlgTmp == null)
        {
            strNextFlgTmp = "000000000";
        }
        for (int i = 0; i < strKidokuFlgTmp.Length; i++)
        {

            // Only the first nine characters are read, matching cards Card1 to Card9.
            if (i > 8)
            {
                break;
            }

            // Illustration 1 unlocked but not 2: the card is unlocked with the single marker and
            // counts once. For example, "110000000" with "100000000" gives card 1 a count of 2 and
            // card 2 a count of 1, so the label shows "3/18".
            if (strKidokuFlgTmp.Substring(i, 1) == "1" && strNextFlgTmp.Substring(i, 1) == "0")
            {
                goTmp = goGalleryMenu.transform.Find("Card" + (i + 1).ToString()).gameObject;
                goTmp.transform.Find("Lock").gameObject.SetActive(false);
                goTmp.transform.Find("CardNum1On").gameObject.SetActive(true);
                iTmpSetCounter++;

            }
            else if (strKidokuFlgTmp.Substring(i, 1) == "1" && strNextFlgTmp.Substring(i, 1) == "1")
            {
                goTmp = goGalleryMenu.transform.Find("Card" + (i + 1).ToString()).gameObject;
                goTmp.transform.Find("Lock").gameObject.SetActive(false);
                goTmp.transform.Find("CardNum1On").gameObject.SetActive(false);
                goTmp.transform.Find("CardNum2On").gameObject.SetActive(true);
                iTmpSetCounter = iTmpSetCounter + 2;

            }

        }
        goCardCompRitu.GetComponent<UILabel>().text = iTmpSetCounter.ToString() + "/18";
    }

    //--------------------------------------------
    //　切り抜きのフルボディ設定
    //--------------------------------------------
    protected void setFullBody(string strCharaNum)
    {
        // Pads a one-digit number, so "4" becomes "04", to match the case labels and the sprite
        // names.
        if (strCharaNum.Length == 1)
        {
            strCharaNum = strCharaNum.Insert(0, "0");
        }
        // Any number not listed falls to default, which clears all three atlases.
        goFullBody.SetActive(true);
        switch (strCharaNum)
        {
            case "30":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_30;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_30;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_30;
                break;
            case "40":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_40;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_40;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_40;
                break;
            case "04":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_04;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_04;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_04;
                break;
            case "05":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_05;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_05;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_05;
                break;
            case "06":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_06;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_06;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_06;
                break;
            case "10":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_10;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_10;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_10;
                break;
            case "09":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_09;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_09;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_09;
                break;
            case "03":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_03;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_03;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_03;
                break;
            case "07":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_07;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_07;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_07;
                break;
            case "08":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_08;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_08;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_08;
                break;
            case "12":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_12;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_12;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_12;
                break;
            case "13":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_13;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_13;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_13;
                break;
            case "14":
                goFullBody.GetComponent<UISprite>().atlas = uiaFullBodyChara_14;
                goFace.GetComponent<UISprite>().atlas = uiaFullBodyChara_14;
                goEye.GetComponent<UISprite>().atlas = uiaFullBodyChara_14;
                break;
            default:
                goFullBody.GetComponent<UISprite>().atlas = null;
                goFace.GetComponent<UISprite>().atlas = null;
                goEye.GetComponent<UISprite>().atlas = null;
                break;
        }
        if (goFullBody.activeSelf)
        {
            // Builds the eye sprite from the padded number, such as "chara04_me1", and sets the
            // animation prefix to "chara04_me" so the frames step through the eye sprites.
            goEye.GetComponent<UISprite>().spriteName = "chara" + strCharaNum + "_me1";
            goEye.GetComponent<UISpriteAnimation>().namePrefix = "chara" + strCharaNum + "_me";
        }
    }



    //--------------------------------------------
    //　表情の設定
    //--------------------------------------------
    protected void setFace(string strFaceNum, string strCharaNum)
    {

        // Both numbers are zero-padded, so face "1" of character "4" becomes "chara04_face01".
        if (strCharaNum.Length == 1)
        {
            strCharaNum = strCharaNum.Insert(0, "0");
        }
        if (strFaceNum.Length == 1)
        {
            strFaceNum = strFaceNum.Insert(0, "0");
        }
        if (strFaceNum == "" || strFaceNum == null)
        {
            goFace.GetComponent<UISprite>().spriteName = "";
            return;
        }
        goFace.GetComponent<UISprite>().spriteName = "chara" + strCharaNum + "_face" + strFaceNum;



    }

    /// <summary>
    /// Steps forward through faces 1 to max and wraps. With a max of 3, counter 3 goes to 1;
    /// otherwise it adds one.
    /// </summary>
    protected void setFaceUp(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");

        // int.Parse throws FormatException if the face count argument is not numeric.
        iMaxFaceNum = int.Parse(strArrArgs[1]);


        string strCharaNumTmp = strArrArgs[0];

        if (strCharaNumTmp.Length == 1)
        {
            strCharaNumTmp = strCharaNumTmp.Insert(0, "0");
        }

        if (iFaceCounter >= iMaxFaceNum)
        {
            iFaceCounter = 1;
        }
        else
        {
            iFaceCounter++;
        }


        string strFaceNumTmp = iFaceCounter.ToString();

        if (strFaceNumTmp.Length == 1)
        {
            strFaceNumTmp = strFaceNumTmp.Insert(0, "0");
        }

        // Same naming as setFace. For example, counter 10 stays unpadded and gives
        // "chara04_face10".
        goFace.GetComponent<UISprite>().spriteName = "chara" + strCharaNumTmp + "_face" + strFaceNumTmp;
    }
    /// <summary>
    /// Mirror of setFaceUp. At counter 1 it wraps to the max, so with a max of 3 the next face is
    /// 3; otherwise it subtracts one.
    /// </summary>
    protected void setFaceDown(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");

        iMaxFaceNum = int.Parse(strArrArgs[1]);

        string strCharaNumTmp = strArrArgs[0];

        if (strCharaNumTmp.Length == 1)
        {
            strCharaNumTmp = strCharaNumTmp.Insert(0, "0");
        }

        if (iFaceCounter <= 1)
        {
            iFaceCounter = iMaxFaceNum;
        }
        else
        {
            iFaceCounter--;
        }

        string strFaceNumTmp = iFaceCounter.ToString();

        if (strFaceNumTmp.Length == 1)
        {
            strFaceNumTmp = strFaceNumTmp.Insert(0, "0");
        }

        goFace.GetComponent<UISprite>().spriteName = "chara" + strCharaNumTmp + "_face" + strFaceNumTmp;
    }


    //--------------------------------------------
    //　通常絵の設定
    //--------------------------------------------
    void setBody(string strCharaNum)
    {
        if (strCharaNum.Length == 1)
        {
            strCharaNum = strCharaNum.Insert(0, "0");
        }
        // The base body sprite is "chara" plus the padded number, such as "chara04", taken from
        // the atlas set by setFullBody.
        goFullBody.GetComponent<UISprite>().spriteName = "chara" + strCharaNum;
    }

    //--------------------------------------------
	//　ギャラリー照会画面リセット
    //--------------------------------------------
    void resetGalleryDetail()
    {
        // Returns the tabs to illustration 1 and hides the face arrows, so the next character
        // opens in that state.
        AudioManager.instance._Play("cancel");
        goCard1on.SetActive(true);
        goCard1off.SetActive(false);
        goCard2on.SetActive(false);
        goCard2off.SetActive(true);
        goCard1Set.SetActive(true);
        goCard2Set.SetActive(false);
        goFaceUp.SetActive(false);
        goFaceDown.SetActive(false);

        iFaceCounter = 1;

        goGalleryMenu.GetComponent<TweenPosition>().PlayReverse();
        goGalleryDetail.GetComponent<TweenPosition>().PlayReverse();

        // Starts the delayed atlas clear. showGallery stops it by name if a card is opened again
        // within 0.5 s.
        StartCoroutine("scResetChara");
    }

    //--------------------------------------------
	//　表情変更のリセット
    //--------------------------------------------
    void resetChara()
    {
        // Nulling all three atlases blanks the character until setFullBody assigns new ones.
        goFullBody.GetComponent<UISprite>().atlas = null;
        goFace.GetComponent<UISprite>().atlas = null;
        goEye.GetComponent<UISprite>().atlas = null;
    }

    //--------------------------------------------
	//　表情変更のリセットコルーチン
    //--------------------------------------------
    IEnumerator scResetChara()
    {

        //0.5s待機
        yield return new WaitForSeconds(0.5f);
        resetChara();
    }

    //--------------------------------------------
	//　次のシーンへ移動
    //--------------------------------------------   
    IEnumerator scGoToNextScene(string[] strNextSceneName)
    {
        AudioManager.instance._Play("button");
        // Argument layout: [0] the scene to load, [1] the fade time in seconds as a string. The
        // same value, such as "1.5", sets the BGM fade, the TweenAlpha duration and the wait.
        AudioManager.instance._StopEffect("gallery", float.Parse(strNextSceneName[1]));
        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        goFade.GetComponent<TweenAlpha>().duration = float.Parse(strNextSceneName[1]);
        yield return new WaitForSeconds(float.Parse(strNextSceneName[1]));

        // The target scene goes into AppManager first, then the Load scene is requested.
        AppManager.instance.strLoadScene = strNextSceneName[0].ToString();
        AppManager.instance.setMoveScene("Load");
    }

    //--------------------------------------------
	//　カード1選択
    //--------------------------------------------
    public void setCard1()
    {

        AudioManager.instance._Play("pera");


        goCard1on.SetActive(true);
        goCard1off.SetActive(false);
        goCard2on.SetActive(false);
        goCard2off.SetActive(true);
        goCard1Set.SetActive(true);
        goCard2Set.SetActive(false);
        // Only the illustration 1 tab shows the face arrows; setCard2 shows the setteiga panel.
        goFaceUp.SetActive(true);
        goFaceDown.SetActive(true);
    }

    //--------------------------------------------
	//　カード2選択
    //--------------------------------------------
    public void setCard2()
    {
        AudioManager.instance._Play("pera");

        
        goCard1on.SetActive(false);
        goCard1off.SetActive(true);
        goCard2on.SetActive(true);
        goCard2off.SetActive(false);
        goCard1Set.SetActive(false);
        goCard2Set.SetActive(true);
    }

    //--------------------------------------------
	//　プロフィールCSVデータ読み込み
    //--------------------------------------------
    protected void setProfileCsvData()
    {

        // Loads Resources/CSV/Profile. This must run before showGallery, because setProfile
        // indexes the parsed table.
        taProfileCsvFile = Resources.Load("CSV/Profile") as TextAsset;
        strProfileTmpLoadText = MyLib.MyCSV.CSVLoad(ref taProfileCsvFile);


        

    }

    //--------------------------------------------
	//　ヘルプ押下（スプライトアニメーション版）
    //--------------------------------------------
    void setHelpGallery()
    {

        AudioManager.instance._Play("button");


        // The overload with a ref parameter keeps the instance in goHelpGallery so
        // closeHelpGallery can destroy it.
        setMiddleObj("Common/HelpGallery", ref goHelpGallery);




    }

    //--------------------------------------------
	//　ヘルプクローズ（スプライトアニメーション版）
    //--------------------------------------------
    void closeHelpGallery()
    {
        AudioManager.instance._Play("cancel");

        Destroy(goHelpGallery);
        // Clearing the reference after Destroy leaves goHelpGallery null until help is opened
        // again.
        goHelpGallery = null;
    }

    //--------------------------------------------
	//　設定画
    //--------------------------------------------
    void setSetteiga(string strCharaName)
    {
        // The sprite is "gallery_" plus showGallery's argument [2], set in the Setteiga child of
        // the illustration 2 panel.
        goCard2Set.transform.Find("Setteiga").gameObject.GetComponent<UISprite>().spriteName = "gallery_" + strCharaName;
    }

    //--------------------------------------------
	//　プロフィール変更
    //--------------------------------------------
    void setProfile(string strCharaNum)
    {


        // The unpadded character number is the row index: "4" selects row 4. int.Parse throws on
        // non-numeric input, and a row past the table end throws IndexOutOfRangeException.
        int iCharaNum = int.Parse(strCharaNum);
        goName.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum,0];
        goNameRoma.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 1];
        goBrithDay.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 2];
        goSeiza.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 3];
        goAge.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 4];
        goHobby.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 5];
        goFavoriteFood.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 6];
        // '@' in the last two columns stands for a line break in the CSV text and becomes '\n'
        // here.
        goEtc.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 7].Replace('@','\n');
        goCharaExplain.GetComponent<UILabel>().text = strProfileTmpLoadText[iCharaNum, 8].Replace('@', '\n');


    }

    //--------------------------------------------
	//　ショートストーリーに移動
    //--------------------------------------------
    protected IEnumerator scGoToShortStory(string[] strArrArgs)
    {
        // Activates the goAllNotActive overlay, creates a fade-out prefab, and waits 3 s before
        // changing scenes.
        goAllNotActive.SetActive(true);
        setMiddleObj("Common/FadeOut");
        AudioManager.instance._Play("button");
        yield return new WaitForSeconds(3.0f);
        // The profile number and the flag go into AppManager before "Game" is loaded through the
        // Load scene.
        AppManager.instance.iProfileNum = int.Parse(strArrArgs[0]);

        AppManager.instance.bProfileFlg = true;
        AppManager.instance.strLoadScene = "Game";
        AppManager.instance.setMoveScene("Load");
    }




    #region 汎用
    //============================================
    /// <summary>
    /// 中間レイヤーのオブジェクトプレハブ生成
    /// strPrefabPath：Prefabを格納しているResourcesフォルダ内のパスを指定する。
    /// Awake以外でのLoad時に使用
    /// </summary>
    //============================================

    protected void setMiddleObj(string strPrefabPath)
    {
        // Stores the instance in the shared goTmp, replacing whatever goTmp held before.
        goTmp = MyMethod.setInstantiate(strPrefabPath);
        MyMethod.setParrent(ref goTmp, ref goMiddleObj);
    }

    //============================================
    /// <summary>
    /// 中間レイヤーのオブジェクトプレハブ生成
    /// 戻り値あり
    /// </summary>
    //============================================
    protected GameObject setMiddleObj(string strPrefabPath, ref GameObject goObj)
    {
        // Writes the instance to the caller's variable and also returns it, then parents it under
        // goMiddleObj.
        goObj = MyMethod.setInstantiate(strPrefabPath);
        MyMethod.setParrent(ref goObj, ref goMiddleObj);
        return goObj;
    }

    #endregion

    //----------------------
    // ヒント
    //----------------------
    public void showHint(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");

        // Values "1" to "9" open an OK popup. Any other value only plays the button sound.
        switch (strArrArgs[0])
        {
            //Ａag１
            case "1":
                setPopUp("①Chapter「The Purification fountain」\r\n②Chapter「The Purification fountain", "OK", "");
                // Depends on setPopUp having left goTmp on the popup's OK group.
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag２
            case "2":
                setPopUp("①Chapter「Roumon Gate」\r\n②Chapter「Yotsume God」", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag３
            case "3":
                setPopUp("①Chapter「A handscroll」\r\n②？？？", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag４
            case "4":
                setPopUp("①Chapter「A brush and ink」\r\n②Chapter「A brush and ink」", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag５
            case "5":
                setPopUp("①Chapter「An effigy」\r\n②Chapter「An effigy」", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag６
            case "6":
                setPopUp("①Chapter「Tokyo」\r\n②Chapter「Tokyo」", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag７
            case "7":
                setPopUp("①？？？\r\n②Chapter「Yotsume God」", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag８
            case "8":
                setPopUp("①“The mirror”\r\n②“The last place", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;
            //Ａag９
            case "9":
                setPopUp("①Chapter「Farewell」\r\n②Chapter「Yotsume God」", "OK", "");
                setPopUpBtnAddFunc("Hint");
                break;

        }

    }

    //----------------------
    // ポップアップ作成
    //----------------------
    void setPopUp(string strPopMessage,string strBtnType,string strYesBtnColor)
    {
        //----------------------
        //初期化
        //----------------------

        setMiddleObj("Common/PopUp",ref goPopUp);

        //----------------------
        //ポップアップメッセージ
        //----------------------
        goPopUp.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = strPopMessage;

        //----------------------
        //ボタン
        //----------------------
        if(strBtnType == "YesNo"){
            // YesNo keeps the Yes and No buttons in goTmp2 and goTmp3 and falls through to the
            // colour step below.
            goPopUp.transform.Find("YesNo").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("YesNo").gameObject;
            goTmp2 = goTmp.transform.Find("Yes").gameObject;
            goTmp3 = goTmp.transform.Find("No").gameObject;
            }
            else if(strBtnType == "OK"){
            // The OK, Kaifuku and Recovery branches return early, leaving goTmp on the activated
            // group for setPopUpBtnAddFunc.
            goPopUp.transform.Find("OK").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("OK").gameObject;
            return;
        }
        else if(strBtnType == "Kaifuku"){
            goPopUp.transform.Find("Kaifuku").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("Kaifuku").gameObject;
            return;
        }
        else if(strBtnType == "Recovery"){
            goPopUp.transform.Find("Recovery").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("Recovery").gameObject;
            goTmp2 = goTmp.transform.Find("Recovery100").gameObject;
            goTmp3 = goTmp.transform.Find("Recovery20").gameObject;
            // If the kaifuku ticket count is 0, Recovery100 is dimmed to alpha 120 and its
            // collider is turned off. Otherwise, if the senbei ticket count is 0, Recovery20 gets
            // the same treatment.
            if(AppManager.instance.iKaifukuTicketNum == 0){
                goTmp2.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
                goTmp2.GetComponent<BoxCollider>().enabled = false;
            }
            else if(AppManager.instance.iKaifukuSenbeiTicketNum == 0){
                goTmp3.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
                goTmp3.GetComponent<BoxCollider>().enabled = false;
            }
            return;
        }
        // Any value other than "Red" sets the Yes and No sprites to "button_yes" and
        // "button_no_red".
        if(strYesBtnColor != "Red"){
            goTmp2.GetComponent<UISprite>().spriteName = "button_yes";
            goTmp3.GetComponent<UISprite>().spriteName = "button_no_red";
        }
    }

    //----------------------
    // ボタンに追加の動作を挿入して実行する。
    //----------------------
    void setPopUpBtnAddFunc(string strPopUpKey,string strTarget = "",string strTarget2 = ""){
        // Only the "Hint" key does anything: it binds resetPopUp to the group that goTmp holds.
        if(strPopUpKey == "Hint"){
            MyMethod.setBm(ref goTmp, "resetPopUp",MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
        }
    }

    //----------------------
    // ポップアップリセット
    //----------------------
    void resetPopUp(){
        AudioManager.instance._Play("cancel");
        // Hides the popup backdrop, destroys the popup instance, and clears goPopUp so the next
        // setPopUp creates a fresh one.
        goPopUpBack.SetActive(false);
        Destroy(goPopUp);
        goPopUp = null;
    }
}
