/*
 * Sets a 60 fps target and vSync on Awake. DisplaySetting switches Windows, macOS and Linux
 * players to a 512×908 window.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
	void Awake()
	{
		SetQuality();
	}

	void OnGUI()
	{
	}

	//PC向けの画面サイズ設定
	public void DisplaySetting()
	{
		if( RuntimePlatform.WindowsPlayer == Application.platform || RuntimePlatform.OSXPlayer == Application.platform || RuntimePlatform.LinuxPlayer == Application.platform )
		{
			int iWidth = 512;
			int iHeight = 908;
			Screen.SetResolution( iWidth, iHeight, false );
		}
	}

	public void SetQuality()
	{
		Application.targetFrameRate = 60;
		// Because vSyncCount is not zero, Unity ignores targetFrameRate on platforms that honour
		// vSync.
		QualitySettings.vSyncCount = 1;
	}
}
