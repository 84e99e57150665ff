using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;


public class NetworkExtensions : MonoBehaviour
{

	/// <summary>
	/// ファイル容量取得
	/// </summary>
	/// <param name="strUrls">String urls.</param>
	/// <param name="oDataSize">O data size.</param>
	public IEnumerator _SendRequestGetFileSize(string[] strUrls, Action<double> oDataSize)
	{
		// Requests run one after another and sizes are summed in megabytes. An empty array reports
		// 0.
		double mTotalSize = 0.0;
		foreach (var item in strUrls)
		{
			yield return StartCoroutine(_SendRequestGetFileSize(item,(size)=> {
				mTotalSize += size;
			}));
		}

		oDataSize(mTotalSize);
	}

	/// <summary>
	/// Files the size of the request get.
	/// </summary>
	/// <returns>The request get file size.</returns>
	/// <param name="strUrl">File URL</param>
	/// <param name="oDataSize">容量取得成功</param>
	public IEnumerator _SendRequestGetFileSize(string strUrl, Action<double> oDataSize)
	{
		//ファイルの容量(Head)
		UnityWebRequest webRequest = UnityWebRequest.Head(strUrl);
		// HEAD fetches only headers, so the file itself is not downloaded.
		webRequest.Send();
		while (!webRequest.isDone) {
			yield return null;
		}

		//容量取得
		Int64 fileSize = 0;
		// A missing or unparsable Content-Length, including a failed request, leaves 0.
		Int64.TryParse(webRequest.GetResponseHeader("Content-Length"),out fileSize);

		webRequest.Dispose();

		// The callback always runs, even on failure.
		oDataSize.Invoke(this.ConvertBytesToMegabytes(fileSize));
	}

	/// <summary>
	/// Sends the request get text.
	/// </summary>
	/// <param name="strUrl">String URL.</param>
	/// <param name="funcCallBack">Func call back.</param>
	/// <param name="nTimeOutSec">N time out sec.</param>
	public void SendRequestGetText(string strUrl,Action<string> funcCallBack,int nTimeOutSec = 500)
	{
		StartCoroutine (_Get (strUrl, (UnityWebRequest respone) => {

			//エラー判定
			if (respone.isNetworkError) {
				// Only network errors count as failure. A reply with an HTTP error status still
				// passes its body text on.
				UnityEngine.Debug.LogError (respone.error);
				funcCallBack(null);
			} else {
				funcCallBack (respone.downloadHandler.text);
			}

		}, nTimeOutSec));
	}
		
	/// <summary>
	/// Sends the request get texture.
	/// </summary>
	/// <param name="strUrl">String URL.</param>
	/// <param name="funcCallBack">Func call back.</param>
	/// <param name="nTimeOutSec">N time out sec.</param>
	public void SendRequestGetTexture(string strUrl,Action<Texture> funcCallBack,int nTimeOutSec = 500)
	{
		StartCoroutine (_GetTexture (strUrl, (UnityWebRequest respone) => {

			//エラー判定
			if (respone.isNetworkError) {
				UnityEngine.Debug.LogError(respone.error);
				funcCallBack(null);
			} else {
				// Only network errors give null; other replies are decoded as a texture.
				Texture imageObject = DownloadHandlerTexture.GetContent(respone);
				funcCallBack(imageObject);
			}

		},nTimeOutSec));
	}



	/// <summary>
	/// Sends the request.
	/// </summary>
	/// <param name="strUrl">String URL.</param>
	public void SendRequest(string strUrl,Action<UnityWebRequest> funcCallBack,int nTimeOutSec = 500)
	{
		StartCoroutine (_Get (strUrl, funcCallBack, nTimeOutSec));
	}
		

	/// <summary>
	/// 汎用Getリクエスト.
	/// </summary>
	/// <returns>The get.</returns>
	/// <param name="strUrl">String URL.</param>
	private IEnumerator _Get(string strUrl,Action<UnityWebRequest> funcCallBack,int nTimeOutSec)
	{
		// The request is disposed after the callback returns, so callbacks must not keep it.
		using (UnityWebRequest www = UnityWebRequest.Get (strUrl)) {
			// Timeout is in seconds; the callers' default is 500.
			www.timeout = nTimeOutSec;
			yield return www.Send ();
			if (funcCallBack != null) {
				funcCallBack.Invoke (www);
			}
		}
	}


	/// <summary>
	/// Gets the texture.
	/// </summary>
	/// <returns>The texture.</returns>
	/// <param name="strUrl">String URL.</param>
	/// <param name="funcCallBack">Func call back.</param>
	/// <param name="nTimeOutSec">N time out sec.</param>
	private IEnumerator _GetTexture(string strUrl,Action<UnityWebRequest> funcCallBack,int nTimeOutSec)
	{
		using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(strUrl)) {
			www.timeout = nTimeOutSec;
			yield return www.Send ();
			if (funcCallBack != null) {
				funcCallBack.Invoke (www);
			}
		}
	}

	/// <summary>
	/// Converts the bytes to megabytes.
	/// </summary>
	/// <returns>The bytes to megabytes.</returns>
	/// <param name="bytes">Bytes.</param>
	private double ConvertBytesToMegabytes(long bytes)
	{
		// Divides in float, e.g. 5,242,880 bytes gives 5.0.
		return  bytes / 1024f / 1024f;
	}

}
