/*
 * Relays a click to a script on a target GameObject. The target is found by tag, by name, as this
 * object or as its parent, according to BtnTarget. It then calls strFuncName on the target through
 * SendMessage, passing strArrArg as a single argument when the array is not empty. With bWait set,
 * the send is delayed by fWaitSecond in a coroutine that reads goTarget and the other fields only
 * after the wait.
 */
using UnityEngine;
using System.Collections;
using MyLib;
using MyLib.MyDT;

public class BtnMng : MonoBehaviour
{
	public bool bWait;
	public bool bGameMode;
	public bool bAppMode;
	[SerializeField] private float fWaitSecond = 0.5f;
	/// <summary>
	/// The whole array goes as one argument, so the receiving method must accept string[], as
	/// AppManager.setMoveScene does.
	/// </summary>
	public string[] strArrArg = new string[0];
	private bool bBtnActCommonFlg;


	public EnumBtnTarget BtnTarget;
	public string strTOName;
	//	*****************************ボタンに設定する１点まとめ********************************
	//1.	呼出し先はいずれにしろ、Resources内の prefab - BtnMng を アタッチ
	//2.	呼出し先は、HTagのいずれにアタッチするか
	//		1.EnumBtnTarget
	//			1.AppManager「タグ」で呼出し
	//			2.SceneManager「タグ」で呼出し
	//			3.SocialManager「タグ」で呼出し
	//			4.Other/module「S名前」で呼び出し
	//			5.Self
	//			6.Parrent アタッチしているオブジェクトの親のスクリプトを呼び出し
	//3.	呼び出しは関数名
	public string strFuncName;

	private bool bIsHover;   //ボタンにマウスが乗ったか否かをUICameraのボタン方向からフラグをとr


	GameObject goTarget;
	GameObject test;

	void OnClick()
	{
		if( bBtnActCommonFlg )
		{
			return;
		}
		if( "" == strFuncName )
		{
			return;
		}
		switch ( BtnTarget )
		{
			case EnumBtnTarget.AppManager:
			{
				goTarget = GameObject.FindGameObjectWithTag( "AppManager" );
				break;
			}
			case EnumBtnTarget.SceneManager:
			{
				goTarget = GameObject.FindGameObjectWithTag( "SceneManager" );
				break;
			}
			case EnumBtnTarget.SocialManager:
			{
				goTarget = GameObject.FindGameObjectWithTag( "SocialManager" );
				break;
			}
			case EnumBtnTarget.Other:
			{
				// GameObject.Find finds only active objects; a miss leaves null, which the check
				// below stops.
				goTarget = GameObject.Find( strTOName );
				break;
			}
			case EnumBtnTarget.Self:
			{
				goTarget = gameObject;
				break;
			}
			case EnumBtnTarget.Parrent:
			{
				// A button without a parent throws here.
				goTarget = gameObject.transform.parent.gameObject;
				break;
			}
			case EnumBtnTarget.BgScript:
			{
				goTarget = GameObject.FindGameObjectWithTag("BgScript");  //この方法はTagでターゲットを探しだして、保存しているオブジェクトタグのスクリプトの関数を直接叩く。
				break;
			}
		}
		// goTarget is a field, so a BtnTarget value not matched above keeps the target found by an
		// earlier click.
		if( null == goTarget )
		{
			return;
		}
		if (bWait)
		{
			StartCoroutine("scOnClick");
		}
		else 
		{
			if (strArrArg.Length > 0)
			{
				// SendMessage logs an error when no component on the target has a method with that
				// name.
				goTarget.SendMessage(strFuncName, strArrArg);
			}
			else
			{
				goTarget.SendMessage(strFuncName);
			}
		}
		bBtnActCommonFlg = false;
	}

	/// <summary>
	/// goTarget is read after the wait, so a second click during the wait sends both calls to the
	/// newer target.
	/// </summary>
	IEnumerator scOnClick()
	{
		yield return new WaitForSeconds( fWaitSecond );
		if (strArrArg.Length > 0)
		{
			goTarget.SendMessage(strFuncName, strArrArg);
		}
		else
		{
			goTarget.SendMessage(strFuncName);
		}
	}
}
