/*
 * Opens legal, store, developer and inquiry pages through Application.OpenURL, and runs a native
 * share flow. call_SNS and call_SNS_SS choose share text by index, and call_SNS also chooses a
 * picture. IE_SettingPicPath then produces an image file under persistentDataPath, either from a
 * screenshot or by copying from the app's assets. It waits until that file has a nonzero size and
 * passes it to SNS_Share, which appends store links and calls SocialConnector. SNSshareFlg is
 * shared state: it is cleared when a share starts and restored on a read failure or just before
 * sharing, so repeated presses during a share are ignored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.Analytics;

public class SocialManager : MonoBehaviour {
	public string       Android_URL;
	public string        iOS_URL;
	/// <summary>
	/// Both PushText and PicturePath are read with the same m_Index, so entry i of each belongs to
	/// one share. The default single entry makes index 0 valid.
	/// </summary>
	public List<string> PushText    = new List<string>(){""};
	public List<string> PicturePath = new List<string>(){""};

	public string strAndroidDev = "https://play.google.com/store/apps/developer?id=Example+Studio";
	public string striOSDev     = "http://appstore.com/examplestudio";

	private string kiyaku        = "https://company.example/smartphone_app/RulesOnUse.html";
	private string syoutorihiki  = "https://company.example/smartphone_app/DispBaseOnSpeTrade.html";
	private string privachPolicy = "https://company.example/sp/privacy/";
	private string arisuURL      = "https://itunes.apple.com/us/app/id1333470332";

	
	private string email   = "info-appli-en@company.example";
	private string subject = "[Inquiry:";
	private string body    = "Please write your inquiry here";


	private string MainPath = "SocialConnectorTexture/";
	/// <summary>
	/// True means no share is in progress.
	/// </summary>
	private bool   SNSshareFlg = true;


	static SocialManager myInstance;
	public static SocialManager Instance {
		get {
			if (myInstance == null) {
				// Falls back to searching the scene when Awake has not yet stored an instance.
				myInstance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
			}
			return myInstance;
		}
	}

	/* プレハブに登録しているスクリプトのAwakeで */
	void Awake () {
		// The first instance to wake keeps the slot. Later ones do not replace it.
		if (myInstance == null) {
			myInstance = this;
		}
	}

	// 特定商取引法に基づく表示.
	public void call_tokuteisyouURL () {
		Application.OpenURL(syoutorihiki);
	}

	// アリスAppのリンク.
	public void call_ArrisuURL () {
		string eventName = "Mypage_Relese";
		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic.Add ("ArisuDlBtnClick" , "1");
		Analytics.CustomEvent(eventName , dic);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.arisunoSeisin_en");
	}

	// 利用規約.
	public void call_kiyakuURL () {
		Application.OpenURL(kiyaku);
	}

	// レビューの獲得.
	public void call_ReviewURL () {
		// Stores "Review" as 1 through PPManager before opening the store page.
		PPManager.instance.setPP ("Review", 1);
		Application.OpenURL(Android_URL);
	}

	// お問い合わせ
	public void call_Mail () {
		string strBody    = Uri.EscapeDataString(body);
		string strSubject = Uri.EscapeDataString(subject);
		// The version is appended after the escaped subject, for example "%5BInquiry%3A" followed
		// by "1.0".
		Application.OpenURL ("mailto:" + email + "?subject=" + strSubject + Application.version + "&body=" + strBody);
	}

	// プライバシーポリシー
	public void call_PravacyPolicy () {
		Application.OpenURL(privachPolicy);
	}

	// デベロッパーページボタン
	public void call_DevURL () {
		Application.OpenURL(strAndroidDev);
	}

	// SNSパネルの表示 SNSシェアボタンを押下したとき
	public void call_SNS_Default() {
		// Shares PushText[0] with PicturePath[0] and no extra text.
		call_SNS(0,"");
	}


    // SNSパネルの表示 SNSシェアボタンを押下したとき
	public void call_SNS_SS_Default() {
		call_SNS_SS(0,"");
	}


	// SNSパネルの表示
	public void call_SNS(int m_Index,string m_AddText) {

		// Ignores the call while another share is still being prepared.
		if (SNSshareFlg == false) {
			return;
		}
		SNSshareFlg = false;

		string stPushText = PushText[m_Index] + m_AddText;
		string stPicPath  = MainPath + PicturePath[m_Index];
		StartCoroutine (IE_SettingPicPath (stPushText, stPicPath));
	}


	// SNSパネルの表示 スクリーンショット版
	public void call_SNS_SS(int m_Index,string m_AddText) {

		if (SNSshareFlg == false) {
			return;
		}
		SNSshareFlg = false;

		string stPushText = PushText[m_Index] + m_AddText;
		// Passing no picture path selects the screenshot branch in IE_SettingPicPath.
		StartCoroutine (IE_SettingPicPath (stPushText));
	}

	IEnumerator IE_SettingPicPath (string m_stPushText, string m_stPicPath = ""){

		// With 3, SNS_Share appends both the Android and the iOS store links.
		int  OS_Type      = 3;// SNS共有OSの切り替え

		if (m_stPicPath == "") {
			// ファイル名
			const string StrSSFileName = "PicSNSimg.png";

			// キャプチャーする
			ScreenCapture.CaptureScreenshot (StrSSFileName, 1);
			// The capture is written after the frame renders. The size poll below waits for the
			// file itself.
			yield return new WaitForEndOfFrame();
			m_stPicPath = Application.persistentDataPath + "/" + StrSSFileName;
		}else {
			// Asset配下のパスを代入する (Android用)
			string stWWW = "jar:file://" + Application.dataPath + "!/assets/" + m_stPicPath;
			using (WWW www  = new WWW(stWWW)) {
				// Waits at most 10 seconds for the read; one not done by then fails as an error does.
				yield return StartCoroutine( WWW_TimeOutCheck( www ,10));
				// Restores the flag so the user can press share again after a failed or timed-out
				// read.
				if (www.error != null || www.isDone == false) {
					UnityEngine.Debug.Log("DEBUG www.error" + www.error);
					SNSshareFlg = true;
					yield break;
				}

				if (www.isDone == true){
					// 現在の書き出し先が「Assets配下」なので「persistentDataPath」に変更する
					m_stPicPath = Application.persistentDataPath + "/" + "PicSNSimg" + Path.GetExtension (stWWW);
					File.WriteAllBytes(m_stPicPath, www.bytes);

					yield return new WaitForEndOfFrame();
				}
			}
		}

		long filesize = 0;
		//(ファイルサイズが取れなかったら仕様のサイズが取れるまで回す (書き出しするサイズが巨大なパターンへの保険 2017 02 15 )
		while (filesize == 0) {
			yield return null;
			FileInfo info = new FileInfo (m_stPicPath);
			if (info.Exists) {
				filesize = info.Length;				
			 	UnityEngine.Debug.Log ("System.IO.FileInfo OK:" + info.Length);
			}
		}

		// シェアパネル表示
		SNS_Share (OS_Type,m_stPushText,m_stPicPath);
	}

	private IEnumerator WWW_TimeOutCheck(WWW www,float timeout){
		// Ends either when the request finishes or once the elapsed time reaches timeout. The
		// caller checks isDone to tell the two apart.
		float requestTime = Time.time;

		while (www.isDone == false){
			
			if (Time.time - requestTime < timeout) {
				yield return null;
			} else {
				UnityEngine.Debug.Log("WWW_TimeOutCheck TimeOut");
				break;
			}
		}
		yield return null;
	}

	// SNS表示
	private void SNS_Share(int m_OSType,string m_Text,string m_picPath){
		// For example, text "Hi" with type 3 becomes "Hi\t  [Android]" plus Android_URL plus "\t
		// [iOS]" plus iOS_URL. Any other type leaves the text unchanged.
		if (m_OSType == 1) {//Android
			m_Text = m_Text + "\t [Android]" + Android_URL;
		} else if (m_OSType == 2) {//iOS
			m_Text = m_Text + "\t  [iOS]"    + iOS_URL;
		} else if (m_OSType == 3) {
			m_Text = m_Text + "\t  [Android]" + Android_URL +"\t  [iOS]"    + iOS_URL;
		}
			

		// The flag is restored before the share call, so a new share can start at once.
		SNSshareFlg = true;
		UnityEngine.Debug.Log("SNS_Share OK : Paht >> " + m_picPath);
		SocialConnector.Share (m_Text ,null, m_picPath);
	}

		
	/*------------------------- お問い合わせ　設定欄 利用規約 Andorid用---------------------*/



	//-----------------------------------お問い合わせ-----------------------------------------//
	public void Call_Mall () {
		// Builds the subject from the product name and version rather than from the subject field.
		string MailTitle        = "[Inquiry:" +  Application.productName + " (" + Application.version + ")]";
		string MailText         = "Please write your inquiry here";
		string result_str 		= null;
		string result_str_append = null;

		//改行コードを利用して本文の最初に入力する
		StringBuilder stb = new StringBuilder();

		stb.Append(Environment.NewLine);
		stb.Append(Environment.NewLine);
		stb.Append(MailText);
		stb.Append(Environment.NewLine);
		//システム情報を追加する
		stb.Append("=========");
		stb.Append(Environment.NewLine);
		stb.Append("[OSVer：");
		// Any exception here, for example a null operatingSystem, writes "Unknown" in place of the
		// OS.
		try {
			result_str = SystemInfo.operatingSystem;
			// Keeps only the text before the first slash, so "A / B" becomes "A ".
			if (result_str.IndexOf('/') == -1) {
				//　"/"が存在しない場合
				stb.Append(result_str);
			} else {
				/* SystemInfo.operatingSystemの文字列を「/」で分別してOSの種類だけを送信する 
                 (いっぱい送られてきても萎えるだろうしシンプルにしましょうって流れです。) 
                 */
				result_str_append = result_str.Split (new[]{ '/' })[0];
				stb.Append(result_str_append);
			}
		} catch (Exception) {
			// 取得できなかった場合Unknownを表示
			stb.Append ("Unknown");
		}

		stb.Append("]");
		stb.Append(Environment.NewLine);
		stb.Append("[Device: " + SystemInfo.deviceModel + "]");
		stb.Append(Environment.NewLine);
		stb.Append("=========");
		stb.Append(Environment.NewLine);


		// Both parts are escaped so that newlines, brackets and spaces survive inside the mailto
		// URL.
		MailTitle        = Uri.EscapeDataString(MailTitle);
		MailText         = Uri.EscapeDataString(stb.ToString());
		stb              = null;

		//お問い合わせ通知書送信コールの作成
		Application.OpenURL ("mailto:" + email + "?subject=" + MailTitle + "&body=" + MailText);
	}
}
