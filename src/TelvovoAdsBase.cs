using System;
using UnityEngine;
using UnityThreading;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;


public class TelvovoAdsBase : MonoBehaviour
{
	#region MovieAds定義.
	/// <summary>
	/// 広告配信方式.
	/// </summary>
	protected enum MovieAdsEnum
	{
		/// <summary>
		/// 何も指定せず利用しない.
		/// </summary>
		None,
		/// <summary>
		/// Unityの広告を利用して取得する方式.
		/// </summary>
		UnityAds,
		/// <summary>
		/// Members keep their declared order, so FacebookAds is 6; adding or moving members changes
		/// those numbers.
		/// </summary>
		GoogleInterstitialAds,
		/// <summary>
		/// GoogleMovieAdsを利用して取得する方式.
		/// </summary>
		GoogleMovieAds,
		/// <summary>
		/// NendMovieAdsを利用して取得する方式.
		/// </summary>
		NendMovieAds,
		NendInterstitialAds,
		/// <summary>
		/// FacebookAdsを利用して取得する方式.
		/// </summary>
		FacebookAds // 6
	}

	/// <summary>
	/// The movie ade call back.
	/// </summary>
	public Action<MovieAdsStatus> MovieAdsCallBack;
	#endregion

	private Dispatcher ugly;

	#region AdsPercent
	/// <summary>
	/// The dictionary percent.
	/// </summary>
	protected Dictionary<MovieAdsEnum, int> mDictionaryPercent = new Dictionary<MovieAdsEnum, int>()
	{
		{ MovieAdsEnum.GoogleMovieAds, 2 },
		{ MovieAdsEnum.FacebookAds, 2 },
		{ MovieAdsEnum.UnityAds, 1 },
	};
	#endregion

	#region AdsAppContext
	protected string mNendRewardAds_iOS_spotID = "";
	protected string mNendRewardAds_iOS_apiKey = "";
	#endregion

	#region NendAppContext
	/// <summary>
	/// The m nend movie rewards spot I.
	/// </summary>
	protected string mNendRewardAds_Android_spotID = "";
	/// <summary>
	/// The m nend movie rewards API key.
	/// </summary>
	protected string mNendRewardAds_Android_apiKey = "";
	#endregion 

	#region GoogleAppContext
	protected string mGoogleAds_Android_ApplicationId = "<ADMOB_ANDROID_APP_ID>";
	protected string mGoogleAds_iOS_ApplicationId     = "<ADMOB_IOS_APP_ID>";

	protected string mGoogleAds_Android_UnitId = "<ADMOB_ANDROID_REWARDED_UNIT_ID>";
	protected string mGoogleAds_iOS_UnitId     = "<ADMOB_IOS_REWARDED_UNIT_ID>";

	protected string mGoogle_InterstitialAd_Android_UnitId		= "<ADMOB_ANDROID_INTERSTITIAL_UNIT_ID>";
	protected string mGoogle_InterstitialAd_iOS_UnitId			= "<ADMOB_IOS_INTERSTITIAL_UNIT_ID>";

	/// <summary>
	/// This is Google's public test rewarded unit id.
	/// </summary>
	protected string mDebugAdUnitId = "ca-app-pub-3940256099942544/5224354917";
	#endregion

	#region FacebookAppContext
	protected string mFacebookRewardAds_iOS_placementID = "<FACEBOOK_IOS_PLACEMENT_ID>";
	protected string mFacebookRewardAds_Android_placementID = "<FACEBOOK_ANDROID_PLACEMENT_ID>";
	#endregion

	#region UnityAppContent
	protected string mUnityAds_iOS		= "<UNITY_ADS_IOS_GAME_ID>";
	protected string mUnityAds_Android	= "<UNITY_ADS_ANDROID_GAME_ID>";
	#endregion

	/// <summary>
	/// Gets the android application I.
	/// </summary>
	/// <returns>The android application I.</returns>
	public string GetAndroidApplicationID()
	{
		string applicationId = string.Empty;
		return this.mGoogleAds_Android_ApplicationId;
	}
	/// <summary>
	/// Gets the interstitial unit id.
	/// </summary>
	/// <returns>The interstitial unit id.</returns>
	public string GetInterstitialUnitId () {
		return this.mGoogle_InterstitialAd_Android_UnitId;
	}
	/// <summary>
	/// Gets the banner unit id.
	/// </summary>
	/// <returns>The banner unit id.</returns>
	public string GetBannerUnitId () {
		return "<ADMOB_BANNER_UNIT_ID>";
	}

	/// <summary>
	/// Calls the delegate.
	/// </summary>
	/// <param name="status">Status.</param>
	protected void CallDelegate( MovieAdsStatus status ) {
		// With no listener registered, statuses are dropped.
		if (MovieAdsCallBack == null) {
			return;
		}
		// Ad SDK events can arrive off the main thread, so the callback is posted to the Unity
		// dispatcher to run on it.
		Dispatcher dispatcher = UnityThreadHelper.Dispatcher;
		dispatcher.Dispatch( () => MovieAdsCallBack( status ) );
	}

	#region .HttpGet
	/// <summary>
	/// リクエストメソッド.
	/// </summary>
	private string requestMethod;
	/// <summary>
	/// リクエスト送る時のbody.
	/// </summary>
	private string requestString;
	/// <summary>
	/// リクエストの中身辞書.
	/// </summary>
	private Dictionary<String, String> headerDictionary;
	/// <summary>
	/// The request character encoding.
	/// </summary>
	private String requestCharEnc;

	/// <summary>
	/// SendRequests the get.
	/// </summary>
	/// <param name="strUrl">String URL.</param>
	/// <param name="funcCallBack">Func call back.</param>
	/// <param name="nTimeOutSec">Number time out sec.</param>
	protected void SendRequestGetText (string strUrl, Action<string> funcCallBack, int nTimeOutSec = 500)
	{
		StartCoroutine (_Get (strUrl, respone =>
		{
			// Only network errors give null; an HTTP error status still passes its body text on.
			if (respone.isNetworkError)
			{
				Debug.LogError(respone.error);
				funcCallBack( null );
			}
			else
			{
				funcCallBack( respone.downloadHandler.text );
			}
		}, nTimeOutSec));
	}

	/// <summary>
	/// HTTP通信クラスのレスポンスを受け取る
	/// </summary>
	/// <returns>The get.</returns>
	/// <param name="strUrl">String URL.</param>
	/// <param name="funcCallBack">Func call back.</param>
	/// <param name="nTimeOutSec">Number time out sec.</param>
	private IEnumerator _Get (string strUrl, Action<UnityWebRequest> funcCallBack, int nTimeOutSec)
	{
		using ( UnityWebRequest  www = UnityWebRequest.Get ( strUrl ))
		{
			www.timeout = nTimeOutSec;
			yield return www.SendWebRequest ();

			if (funcCallBack != null)
				funcCallBack (www);
		}
	}
	#endregion
}
