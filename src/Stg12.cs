/*
 * Drives the scripted story flow of one stage. On start it registers the places the player can
 * move to, loads and starts the audio, loads the talk data, and starts talk 1 after a delay. The
 * talk system calls the overrides setEndTalkOption and setNextTalkOpt, which pick an effect or
 * coroutine by the talk number in the first array element. Most coroutines place a fade object,
 * wait a fixed number of seconds, swap backgrounds or effects, and then call ctrlTalk with the
 * next number, so the story advances as a chain of timed callbacks. Fade and background objects
 * live in shared fields, and each is destroyed and nulled before it is replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ12固有のスクリプト
/// </summary>
public class Stg12 : StgBase {
   // スクリプトフラグ
   private bool bFirstTalk;
   private bool bStg10KagamiGet;
   private bool bSayounaraTalk;
   /// <summary>背景スプライトオブジェクトUIWhite</summary>
   private GameObject goWhiteFade;
   /// <summary>
   /// Second white fade layer, used only by scArigatou. It is kept apart from goWhiteFade so that
   /// this layer can be destroyed while the earlier white fade is played in reverse.
   /// </summary>
   private GameObject goWhiteFade2;

   /// <summary>
   /// 初期化処理
   /// </summary>
   protected override void AwakeStg() {
   }

   /// <summary>
   /// スタート時処理
   /// </summary>
   protected override void StartStg() {
      //背景設定
      iNowBg = 1;
      // 移動可能箇所の登録
      listGoMovePossiblePlace.AddRange(new GameObject[] {
         GC_GameManager.goTorii, GC_GameManager.goTyouzusya, GC_GameManager.goSandou, GC_GameManager.goRoumon, GC_GameManager.goEmakakesyo
         , GC_GameManager.goHaidenmae ,GC_GameManager.goMassya,GC_GameManager.goHaidennai,GC_GameManager.goHondenmae ,GC_GameManager.goHonden
      });

      // BGM作成
      AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1, true);
      // SE作成
      AudioManager.instance._SetData("yasashi", enumSoundType.BGM, false, 1, true);
      // gogogo is registered with the fifth argument true, like the BGM entries, while the later
      // SE entries pass false. AudioManager defines what that flag means.
      AudioManager.instance._SetData("gogogo", enumSoundType.SE, false, 1, true);
      AudioManager.instance._SetData("baby", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("doorclose", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("gako", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("doorclose2", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("apart", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("pan", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("openhonden", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("start", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("dosa", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("arigatou", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("match", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1, false);
      AudioManager.instance._SetData("damage", enumSoundType.SE, false, 1, false);
      AudioManager.instance._Play("kaisoubgm");
      // Keeps strBeforBGMName in step with the track just started; the name must match the one
      // passed to _Play.
      strBeforBGMName = "kaisoubgm";

      // 会話CSV
      setCsvData();

      // フッターメニューボタンのアルファ値0.3設定
      setButtonColorGray();

      // 最初の会話開始
      StartCoroutine("scFirstAction");
   }

   /// <summary>
   /// 指定時間経過後の後会話送りのコルーチン
   /// </summary>
   /// <returns>従順待ち時間</returns>
   IEnumerator scFirstHaidennaiTalk() {
      yield return new WaitForSeconds(2.0f);
      // Starts talk 301 two seconds after the coroutine begins.
      ctrlTalk(301, true, true);
   }

   /// <summary>
   /// 指定時間経過後の後会話送りのコルーチン
   /// </summary>
   /// <param name="iTalkNo">会話No</param>
   /// <param name="fInterVal">間隔</param>
   /// <returns>従順待ち時間</returns>
   IEnumerator scJikansaTalk(int iTalkNo, float fInterVal) {
      // Buttons are grayed before the wait, so they stay at reduced alpha for the whole interval.
      // For example, scJikansaTalk(50, 1.5f) shows talk 50 1.5 seconds later.
      setButtonColorGray();
      yield return new WaitForSeconds(fInterVal);
      ctrlTalk(iTalkNo, true, true);
   }

   /// <summary>
   /// 指定時間経過後に最初の会話を開始します
   /// </summary>
   /// <returns>従順待ち時間</returns>
   private IEnumerator scFirstAction() {
      yield return new WaitForSeconds(4.0f);
      // StartStg starts this coroutine by name, so talk 1 begins four seconds after the stage
      // starts.
      ctrlTalk(1, true, true);
   }

   /// <summary>
   /// 一番最初にTapを押した時のコルーチン
   /// ステージ１２スタートの時
   /// </summary>
   /// <returns>従順待ち時間</returns>
   public IEnumerator scStartStg() {
      // SE再生
      AudioManager.instance._Play("button");
      // Tapを１度かでないようにします
      GC_GameManager.goTap.SetActive(false);

      // フェードWhiteObjの生成
      setBottomObj("Common/FadeInOut1");
      yield return new WaitForSeconds(1.0f);
      // Runs one second after the fade object is created. The old title text is removed and the
      // field is nulled so the next scBlackScreenText can create a fresh one.
      Destroy(goOpeningText);
      goOpeningText = null;

      yield return new WaitForSeconds(2.0f);
      // Two seconds later the next pair of title lines appears, with scStartStg2 passed as the
      // follow-up coroutine name, so the chain continues there.
      StartCoroutine(scBlackScreenText("The spirit of imigo born in Yotsu village", "Every kind of evil.　I see the sins and evil things.", "", 3f, "scStartStg2", "Red"));
   }
   /// <summary>
   /// 二回目にTapを押した時のコルーチン
   /// ステージ１２スタートの時
   /// </summary>
   /// <returns>従順待ち時間</returns>
   public IEnumerator scStartStg2() {
      // SE再生
      AudioManager.instance._Play("button");
      // Tapを１度かでないようにします
      GC_GameManager.goTap.SetActive(false);

      // フェードWhiteObjの生成
      setBottomObj("Common/FadeInOut1");
      yield return new WaitForSeconds(1.0f);
      Destroy(goOpeningText);
      goOpeningText = null;

      yield return new WaitForSeconds(2.0f);
      StartCoroutine(scBlackScreenText("Please cleanse my body and soul.", "Please grant me the wish.", "", 3f, "scStartStg3", "Red"));
      // Runs right after StartCoroutine returns, so it relies on scBlackScreenText assigning
      // goOpeningText before its first yield. The two lines are moved to y 40 and -40.
      goOpeningText.transform.Find("1").gameObject.transform.localPosition = new Vector3(0f, 40f, 0f);
      goOpeningText.transform.Find("2").gameObject.transform.localPosition = new Vector3(0f, -40f, 0f);
   }
   /// <summary>
   /// Last title step. It covers the screen with a black fade, removes the title scene objects
   /// after 4 seconds, builds the stage background, and starts talk 134 after another 4 seconds.
   /// </summary>
   public IEnumerator scStartStg3() {
      // SE再生
      AudioManager.instance._Play("button");

      // フェードBlackObjの生成
      setBottomObj("Common/FadeInOut4");
      GC_GameManager.goTap.SetActive(false);

      // 彼岸花のスプライトDepthを修正
      goEventBuck.transform.Find("higanbana").GetComponent<UISprite>().depth=5001;

      yield return new WaitForSeconds(4.0f);
      // The 4-second wait lets the black fade run before goEventBuck and goBg are destroyed.
      // Nulling them lets later code test for null, as scArigatou does for goEventBuck.
      Destroy(goEventBuck);
      goEventBuck = null;
      Destroy(goBg);
      goBg = null;

      setButtonColorGray();
      Destroy(goOpeningText);
      goOpeningText = null;

      // Tapのスプライトの深さを移動
      GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;

      // 背景選択
      setObjBaseBg40();

      // goBg must exist after these calls, because the next step reads its haikei1 child to tint
      // it.
      setObjOpteBg40();

      // 背景の色を変える
      goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, 255);

      // The title state is reset before the wait, so it is cleared when talk 134 starts 4 seconds
      // later.
      resetBlackScreenText();
      yield return new WaitForSeconds(4.0f);
      ctrlTalk(134, true, true);
   }

   /// <summary>
   /// 条件付き会話送り時のメニューオプションセット
   /// </summary>
   protected override void setEndTalkOption(string[] strArrArg) {

      // 自動フェード処理の追加
      StartCoroutine("scAutoFadeMoveTalk", strArrArg);

      // Only the first element, the talk number as text, picks the follow-up; unlisted numbers get
      // only the auto-fade coroutine started above. For example, "28" locks the footer menu, grays
      // the buttons and runs sc28BlackScreen, which leads to talk 29.
      switch (strArrArg[0]) {
         case "28":
            bEndFooterMenuLock = true;
            // フッターメニューボタンのアルファ値0.3設定
            setButtonColorGray();
            StartCoroutine("sc28BlackScreen");
            break;
         case "55":
            bEndFooterMenuLock = true;
            // フッターメニューボタンのアルファ値0.3設定
            setButtonColorGray();
            StartCoroutine("sc56BlackScreen");
            break;
         case "112":
            // Talk 112 starts the title-text chain: scStartBlackScreenText, then scStartStg,
            // scStartStg2 and scStartStg3, which ends by starting talk 134.
            StartCoroutine("scStartBlackScreenText");
            break;
         case "286":
            // フッターメニューボタンのアルファ値0.3設定
            setButtonColorGray();
            // Talk 286 hands off to scGoToResult instead of calling ctrlTalk again.
            StartCoroutine("scGoToResult");
            break;
         case "148":
            StartCoroutine("sc149BlackScreen");
            break;
         case "201":
            bEndFooterMenuLock = true;
            setButtonColorGray();
            StartCoroutine("sc202BlackScreen");
            break;
         case "218":
            bEndFooterMenuLock = true;
            setButtonColorGray();
            StartCoroutine("sc202WhigeFade");
            break;
         case "259":
            bEndFooterMenuLock = true;
            setButtonColorGray();
            StartCoroutine("scArigatou");
            break;
      }
   }
   /// <summary>
   /// 202WhiteFade
   /// </summary>
   /// <returns>フェードの為の待ち時間</returns>
   private IEnumerator sc202WhigeFade() {
      // The fade is stored in goWhiteFade so scArigatou can reverse it later. Talk 219 follows 6
      // seconds afterwards.
      setBottomObj("Common/FadeWhiteInOut3", ref goWhiteFade);
      yield return new WaitForSeconds(6f);
      ctrlTalk(219, true, true);
   }

   /// <summary>
   /// Plays the arigatou clip two seconds into a second white fade. Four seconds later it clears
   /// the event object if one exists, destroys its own fade, reverses the first white fade if it is
   /// still present, and starts talk 260.
   /// </summary>
   private IEnumerator scArigatou() {
      setBottomObj("Common/FadeWhiteInOut3", ref goWhiteFade2);
      yield return new WaitForSeconds(2f);
      AudioManager.instance._Play("arigatou");
      yield return new WaitForSeconds(4f);
      // goEventBuck may be null here if no later step recreated it after scStartStg3 destroyed it;
      // the check skips it in that case.
      if (goEventBuck != null) {
         Destroy(goEventBuck);
         goEventBuck = null;
      }
      Destroy(goWhiteFade2);
      goWhiteFade2 = null;
      // goWhiteFade is set by sc202WhigeFade, scWhiteFadeInOut and talk 257, but scWhiteFadeInOut
      // nulls it when it finishes, so it may be missing here.
      if (goWhiteFade != null) {
         goWhiteFade.GetComponent<TweenAlpha>().PlayReverse();
      }
      ctrlTalk(260, true, true);
   }
   /// <summary>
   /// 28ブラックスクリーン
   /// </summary>
   /// <returns>フェードの為の待ち時間</returns>
   private IEnumerator sc28BlackScreen() {
      setBottomObj("Common/FadeInOut3", ref goFadeInOut);
      yield return new WaitForSeconds(3.0f);
      // Three seconds into the fade, BlackBg is placed in goStillEvent. Talk 29 starts 3 seconds
      // after that.
      setBottomObj("Common/BlackBg", ref goStillEvent);
      yield return new WaitForSeconds(3.0f);
      ctrlTalk(29, true, true);
   }

   /// <summary>
   /// 56ブラックスクリーン
   /// </summary>
   /// <returns>フェードの為の待ち時間</returns>
   private IEnumerator sc56BlackScreen() {
      setBottomObj("Common/FadeInOut3", ref goFadeInOut);
      yield return new WaitForSeconds(3.0f);

      //背景破棄
      Destroy(goBg);
      // The background is swapped only after the 3-second fade wait, and goBg is nulled before the
      // new background 31 layers are created.
      goBg = null;
      //背景選択
      setObjBaseBg31();
      setObjOpteBg31();

      yield return new WaitForSeconds(3.0f);
      ctrlTalk(56, true, true);
   }
   /// <summary>
   /// 202ブラックスクリーン
   /// </summary>
   /// <returns>フェードの為の待ち時間</returns>
   private IEnumerator sc202BlackScreen() {
      // The new fade goes into goFadeInOut2, so the goFadeInOut created for talk 201 in
      // setNextTalkOpt can be destroyed after the wait.
      setBottomObj("Common/FadeInOut3", ref goFadeInOut2);
      yield return new WaitForSeconds(3.0f);

      //背景破棄
      Destroy(goFadeInOut);
      goFadeInOut = null;
      Destroy(goBg);
      goBg = null;
      //背景選択
      setObjBaseBg2();
      setObjOpteBg2();

      // エフェクトを表示する
      setBottomObj("Common/YotumeEffect", ref goStillEvent);

      yield return new WaitForSeconds(3.0f);
      ctrlTalk(202, true, true);
   }

   /// <summary>
   /// 149ブラックスクリーン
   /// </summary>
   /// <returns>フェードの為の待ち時間</returns>
   private IEnumerator sc149BlackScreen() {
      // This path grays the buttons itself, because setEndTalkOption does not do so for 148.
      // bEndFooterMenuLock is left unchanged here.
      setButtonColorGray();
      setBottomObj("Common/FadeInOut3", ref goFadeInOut);
      yield return new WaitForSeconds(3.0f);
      setBottomObj("Common/BlackBg", ref goStillEvent);
      
      yield return new WaitForSeconds(3.0f);
      ctrlTalk(149, true, true);
   }
   /// <summary>
   /// 初回暗転スクリーンテキスト
   /// </summary>
   /// <returns>暗転スクリーン</returns>
   private IEnumerator scStartBlackScreenText() {
      setButtonColorGray();
      setBottomObj("Common/FadeOut", ref goFadeInOut);
      yield return new WaitForSeconds(4.0f);
      // After 4 seconds the fade is reversed over 2 seconds while the title text appears with
      // scStartStg as its follow-up. BlackScreenEffect goes into goEventBuck, which scStartStg3
      // later destroys.
      goFadeInOut.GetComponent<TweenAlpha>().duration = 2f;
      goFadeInOut.GetComponent<TweenAlpha>().PlayReverse();
      StartCoroutine(scBlackScreenText("In the month of long nights,", " Yotsume God sits on Takaamahara.", "", 4f, "scStartStg", "Red"));

      setMiddleObj("Common/BlackScreenEffect", ref goEventBuck);
   }
   /// <summary>
   /// ホワイトの透過インアウト
   /// </summary>
   /// <returns>white</returns>
   private IEnumerator scWhiteFadeInOut(int iTalkNo) {
      setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
      // Depth 5000 draws the layer above the stage. It fades in from 0 to 1 over 2 seconds, then
      // plays in reverse, for 2 + 8 = 10 seconds in total before it is destroyed and talk iTalkNo
      // starts.
      goWhiteFade.GetComponent<UISprite>().depth = 5000;
      twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
      twaTmp.duration = 2f;
      twaTmp.from = 0f;
      twaTmp.to = 1f;
      yield return new WaitForSeconds(2f);

      twaTmp.PlayReverse();
      twaTmp.duration = 8f;
      yield return new WaitForSeconds(8f);

      Destroy(goWhiteFade);
      goWhiteFade = null;
      ctrlTalk(iTalkNo, true, true);
   }
   /// <summary>
   /// Unlike scWhiteFadeInOut, this leaves goWhiteFade in place after the 3-second wait, so a later
   /// reverse, as in scArigatou, can still find it.
   /// </summary>
   private IEnumerator scWhiteLowFadeInOut(int iTalkNo) {
      setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
      yield return new WaitForSeconds(3f);
      ctrlTalk(iTalkNo, true, true);
   }
   /// <summary>
   /// After 3 seconds it hides haikei1 and shows haikei2 inside the current goBg, so goBg must
   /// still exist at that point.
   /// </summary>
   private IEnumerator scBg02Blood() {
      yield return new WaitForSeconds(3f);
      goBg.transform.Find("haikei1").gameObject.SetActive(false);
      goBg.transform.Find("haikei2").gameObject.SetActive(true);
   }
   private bool chkSuzuGimik(string strEyeStatus) {

      return false;
   }
   private bool setItemToChara(string strCharaNum) {

      return false;
   }
   protected override void setCharaAllProcess(string strCharaNum) {
      // The current standing character is cleared before the new one is placed, and then
      // chkComment runs for the same number.
      resetStandChara();
      setStandChara(strCharaNum);
      chkComment(strCharaNum);
   }
   /// <summary>
   /// 次の会話時のオプション処理
   /// </summary>
   protected override void setNextTalkOpt(string[] strArrTalkNo) {

      // Runs as the next talk is shown; the first element picks a one-off effect. Case 201 creates
      // the goFadeInOut that sc202BlackScreen later destroys, and case 257 creates the goWhiteFade
      // that scArigatou reverses.
      switch (strArrTalkNo[0]) {
         case "98":
            // Requires goStill to hold a still_38 child; otherwise Find returns null.
            goStill.transform.Find("still_38").gameObject.SetActive(true);
            break;
         case "201":
            setBottomObj("Common/FadeOutDepthLow", ref goFadeInOut);
            break;
         case "257":
            setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
            break;
         case "248":
            setBottomObj("Common/Particle", ref goEventBuck);
            break;
         case "61":
            // Enabling the TweenAlpha on goBg starts its tween, so a background must be set when
            // talk 61 is shown.
            goBg.GetComponent<TweenAlpha>().enabled = true;
            break;
      }
   }

   protected override void ctrlGetArchive(string[] strTargetArchiveItem) {
      // Only archive_05 is handled. It starts talk 325, hides the overlay if it is shown, and
      // places the archive item in goArchiveItem.
      switch (strTargetArchiveItem[0]) {
         case "archive_05":
            ctrlTalk(325, true, true);
            if (GC_GameManager.goOverRay.activeSelf) {
               GC_GameManager.goOverRay.SetActive(false);
            }
            setMiddleObj("Archive/archive_05", ref goArchiveItem);
            // Stores ArchiveNew as "1" in PlayerPrefs.
            PlayerPrefs.SetString("ArchiveNew", "1");

            // Both archive flags are set together when this item is obtained.
            bArchiveItem5 = true;
            bArchiveSyuki1005 = true;
            break;
      }
   }
}
