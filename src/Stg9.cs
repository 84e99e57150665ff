/*
 * Sets up and runs one stage on top of StgBase. StartStg copies two saved PlayerPrefs flags into
 * GC_GameManager, registers the stage item, background, reachable places and sound clips, starts
 * BGM, loads the CSV data and launches the opening coroutine. scFirstAction shows a black-screen
 * text and hands off by name to scStartStg, which opens talk 1. After that, StgBase calls the
 * overrides setEndTalkOption, chkEndingFlg and setNextTalkOpt, each keyed by the talk number in
 * the first array element. setQuestionAns builds GC_GameManager.strChoiceName from the player's
 * answers and sets bNameQuestion, which setEndTalkOption later reads at talk 61.
 */
using System.Collections;
using UnityEngine;

///     三途川ステージ
///     Rivel of 3 streams (Sanzu-no-Kawa) stage.
public class Stg9 : StgBase {
    //     Fields
    //     --------------------------------------------------
    private bool    bDemoFlg;
    private bool    bHandBookAns;
    private bool    bScTroiKusaGimik;
    private string  strSuzuGimikAns;
    /// <summary>
    /// Set true only in setQuestionAns, when the confirmation question gets answer 3 and the built
    /// name equals the one expected combination; nothing in this class resets it to false.
    /// </summary>
    private bool    bNameQuestion;

    //     Awake is called when the script instance is being loaded.
    //      - Reference the StgBase.Awake method.
    protected override void AwakeStg() {}

    //     Start is called before the first frame update.
    //      - Reference the StgBase.Start method.
    protected override void StartStg() {
        // GetString returns an empty string for a missing key, so only a stored "1" sets the flag;
        // any other value leaves the existing flag untouched rather than clearing it.
        if (PlayerPrefs.GetString("soredemoSiritai") == "1") {
            GC_GameManager.bStg7SoredemoSiritai = true;
        }
        if (PlayerPrefs.GetString("Stg1Voice") == "1") {
            GC_GameManager.bStg1Voice = true;
        }

        //  アイテムを所持しているか For Item

        listStrItem.Add("item17");

        //  Background Image
        iNowBg = 3;
        // Background 3 is the starting view; setObjOpteBg3 is overridden below to do nothing, so
        // this stage adds no optional objects to it.
        setObjBaseBg3();
        setObjOpteBg3();
        setButtonColorGray();

        //  移動フラグをON
        bMoveInPossible = true;
        //  移動できる場所をListに登録 Meet each other list move in scene
        listGoMovePossiblePlace.AddRange(new GameObject[] {
            GC_GameManager.goTorii,
            GC_GameManager.goTyouzusya,
            GC_GameManager.goSandou,
            GC_GameManager.goRoumon,
            GC_GameManager.goEmakakesyo,
            GC_GameManager.goHaidenmae,
            GC_GameManager.goMassya,
            GC_GameManager.goHaidennai,
            GC_GameManager.goHondenmae
        });

        // BGM entries pass true as the last argument and sound effects pass false; clips are
        // referred to by these names in later _Play calls.
        AudioManager.instance._SetData("tansaku",   enumSoundType.BGM, false, 1f, true);
        AudioManager.instance._SetData("no",        enumSoundType.BGM, false, 1f, true);
        AudioManager.instance._SetData("kowai",     enumSoundType.BGM, false, 1f, true);
        AudioManager.instance._SetData("higan",     enumSoundType.BGM, false, 1f, true);
        AudioManager.instance._SetData("shine",     enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("walk",      enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("kaisou",    enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("dash",      enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("bashi",     enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("pikon",     enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("pikon2",    enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("dosa",      enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("pera",      enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("katan",     enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("heart",     enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("safebutton",enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("keyopen",   enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("match",     enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("gako",      enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("hontubo",   enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("zaku",      enumSoundType.SE, false, 1f, false);        

        //  BGM PLAY
        AudioManager.instance._Play("higan");
        // Keeps the name of the track that was just started in the inherited field.
        strBeforBGMName = "higan";

        //  CSV READ
        setCsvData();

        //  スタート時の行動
        StartCoroutine("scFirstAction");
    }

    /// <summary>
    /// The empty override replaces the base behaviour for background 3's optional objects.
    /// </summary>
    protected override void setObjOpteBg3() {}

    //  鳥居顔無し表示
    protected override void setObjOpteBg10() {
        // Both children must exist under goBg; Transform.Find returns null when a child is missing
        // and the following member access then throws.
        goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
        goBg.transform.Find("Turu").gameObject.GetComponent<UISprite>().spriteName = "bg_torii_turu2";
    }

    /// <summary>
    /// Grays the buttons at once, waits fInterVal seconds, then opens talk iTalkNo; for example (5,
    /// 2f) opens talk 5 two seconds later.
    /// </summary>
    private IEnumerator scJikansaTalk(int iTalkNo, float fInterVal) {
        setButtonColorGray();
        yield return new WaitForSeconds(fInterVal);
        ctrlTalk(iTalkNo, true, true);
    }

    //  スタート時の行動
    private IEnumerator scFirstAction() {
        // The black screen is shown first, then there is a two-second pause before the opening
        // text.
        GC_GameManager.goBlackScreen.SetActive(true);
        yield return new WaitForSeconds(2);
        // The follow-up coroutine is passed as the string "scStartStg", so renaming that method
        // also means changing this argument.
        StartCoroutine(scBlackScreenText(
            "“Shigan-gaeri”",
            "1. Prepare two effies, write your name on one of two and breathe on it three times.",
            "2. Take the one with a name to Higan, and then the lost child puts the blank effigy in the mouth and gets out of the gate to Shigan.",
            6f,
            "scStartStg",
            ""
        ));
        // This runs as soon as the text coroutine has started, not after it finishes.
        GC_GameManager.goAllNotActive.SetActive(false);
    }

    //  始まる情報表示
    public IEnumerator scStartStg() {
        // Plays "button" and raises the tap object's depth to 100 before the FadeInOut4 bottom
        // object is set.
        AudioManager.instance._Play("button");
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        setBottomObj("Common/FadeInOut4");
        yield return new WaitForSeconds(4);
        // Four seconds after the fade, the opening text is destroyed and its reference cleared;
        // after four more seconds (eight in all) talk 1 opens.
        Destroy(goOpeningText);
        goOpeningText = null;
        resetBlackScreenText();
        yield return new WaitForSeconds(4);
        ctrlTalk(1, true, true);
    }

    //  台詞表示終了オプション
    protected override void setEndTalkOption(string[] strArrArg) {
        // scAutoFadeMoveTalk starts for every finished talk, before the talk-specific branch
        // below.
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);
        switch (strArrArg[0].ToString()) {
            // At talk 61, ending 2 is played unless the name question was answered correctly; in
            // that case talk 68 continues instead.
            case "61":
                if (!bNameQuestion) {
                    StartCoroutine(scGoToEnding(2, true));
                } else if (bNameQuestion) {
                    ctrlTalk(68, true, true);
                }
                break;

            case "171":
                StartCoroutine("scGoToResult");
                break;

            case "183":
                StartCoroutine(scGoToEnding(3, true));
                break;
        }
    }

    //  寄生された狛犬真暗設定
    private void setTyouzuZmKomainu() {
        goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";
        goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
    }

    //  真っ暗の狛犬の洗い場の画像設定
    private void setTyouzuZmWater() {
        AudioManager.instance._Play("water");
        goZmBg.transform.Find("ZmWater").gameObject.SetActive(true);
        goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
    }

    //  アイテムをキャラに使う時
    private bool setItemToChara(string strCharaNum) {
        return false;
    }

    private IEnumerator setQuestionAns(string[] strArrArgs){
        AudioManager.instance._Play("button");
        // Answer n highlights the child named "Ans" + n; input is blocked for one second, then the
        // menu is destroyed and the talk panel hidden before the branch runs.
        goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject.GetComponent<TweenColor>().enabled = true;
        GC_GameManager.goAllNotActive.SetActive(true);
        yield return new WaitForSeconds(1f);
        GC_GameManager.goAllNotActive.SetActive(false);
        Destroy(goQuestionMenu);
        goQuestionMenu = null;
        GC_GameManager.C_TalkObj.goParrent.SetActive(false);
        
        // The branch matches the exact label text; the two family-name cases differ only in the
        // ellipsis characters and act the same. An answer outside 1–4 leaves strChoiceName
        // unchanged but still opens the next talk.
        switch (GC_GameManager.uilFullLabel.text)
        {
            case "My family name is…":
            if(strArrArgs[0].ToString() == "3"){
                GC_GameManager.strChoiceName = "Sara";
            }else if(strArrArgs[0].ToString() == "4"){
                GC_GameManager.strChoiceName = "Sahara";
            }else if(strArrArgs[0].ToString() == "2"){
                GC_GameManager.strChoiceName = "Sawara";
            }else if(strArrArgs[0].ToString() == "1"){
                GC_GameManager.strChoiceName = "Sayara";
            }
            ctrlTalk(20, true, true);
            break;

            case "My first name is…":
            if(strArrArgs[0].ToString() == "3"){
                // The first name is appended with a space to the family name stored earlier, so
                // the family-name question must come first; a family answer of 4 plus a first
                // answer of 2 gives "Sahara Mai".
                GC_GameManager.strChoiceName = GC_GameManager.strChoiceName + " Mau";
            }else if(strArrArgs[0].ToString() == "4"){
                GC_GameManager.strChoiceName = GC_GameManager.strChoiceName + " Mae";
            }else if(strArrArgs[0].ToString() == "2"){
                GC_GameManager.strChoiceName = GC_GameManager.strChoiceName + " Mai";
            }else if(strArrArgs[0].ToString() == "1"){
                GC_GameManager.strChoiceName = GC_GameManager.strChoiceName + " Moe";
            }
            ctrlTalk(27, true, true);
            break;

            case "My family name is……":
            if(strArrArgs[0].ToString() == "3"){
                GC_GameManager.strChoiceName = "Sara";
            }else if(strArrArgs[0].ToString() == "4"){
                GC_GameManager.strChoiceName = "Sahara";
            }else if(strArrArgs[0].ToString() == "2"){
                GC_GameManager.strChoiceName = "Sawara";
            }else if(strArrArgs[0].ToString() == "1"){
                GC_GameManager.strChoiceName = "Sayara";
            }
            ctrlTalk(20, true, true);
            break;

            case "Is it really correct?":
            // Answer 3 continues to talk 50 and, only for the exact full name, sets bNameQuestion;
            // answer 4 goes back to talk 37.
            if(strArrArgs[0].ToString() == "3"){
                ctrlTalk(50, true, true);
                if(GC_GameManager.strChoiceName == "Sahara Mai"){
                    bNameQuestion = true;
                }
            }else if(strArrArgs[0].ToString() == "4"){
                ctrlTalk(37, true, true);
            }
            break;

            case "I…":
            // Answer 3 leads to talk 100 and answer 4 to talk 179; any other answer opens no talk.
            if(strArrArgs[0].ToString() == "3"){
                ctrlTalk(100, true, true);
            }else if(strArrArgs[0].ToString() == "4"){
                ctrlTalk(179, true, true);
            }
            break;
            
            default:
            break;
        }
    }

    //  エンディング分岐有無条件チェック
    protected override bool chkEndingFlg(string[] strArrArgs) {
        /*  Trueの場合分岐される。Falseの場合されない。 */
        if (strArrArgs[0].ToString() == "77" &&
            (!GC_GameManager.bStg7SoredemoSiritai ||
                !GC_GameManager.bStg1Voice)) {
            // At talk 77 the game branches to ending 3 unless both saved flags are true; for
            // example, true and false returns true here, and two true flags return false.
            StartCoroutine(scGoToEnding(3, true));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Talks 87 and 140 both set bBgGlayColor and enable the background's TweenColor; talk 147 sets
    /// the background sprite colour to opaque white.
    /// </summary>
    protected override void setNextTalkOpt(string[] strArrTalkNo) {
        switch(strArrTalkNo[0].ToString()){
            case "87":
            bBgGlayColor = true;
            goBg.GetComponent<TweenColor>().enabled = true;
            break;

            case "140":
            bBgGlayColor = true;
            goBg.GetComponent<TweenColor>().enabled = true;
            break;

            case "147":
            goBg.GetComponent<UISprite>().color = new Color32(255,255,255,255);
            break;
        }
    }
}
