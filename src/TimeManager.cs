/*
 * Keeps a single scene-persistent TimeManager that counts seconds by re-invoking countTime every
 * second; startAdCount sets the count and starts the loop only when none is scheduled and the
 * given count is zero.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour{
	int iCountTime;

	bool bShowAd;

	private static TimeManager TimeManagerInstance;

	public static TimeManager instance{
		get{
			return TimeManagerInstance;
		}
	}

	void Awake(){
		// シングルトン処理
		if(TimeManagerInstance != null){
			// 既に他のManagerが存在していたら、自身を破棄		
			Destroy(gameObject);
			return;
		}

		//シーンを跨いでも破棄しない
		DontDestroyOnLoad(gameObject);
		TimeManagerInstance = this;
	}

	public void startAdCount(int iTime){
		iCountTime = iTime;
		bShowAd = false;


		if(IsInvoking("countTime")){
			return;
		}
		if(iCountTime == 0){
			countTime();
		}
	}

	void countTime(){
		iCountTime++;

		// Fires once: after bShowAd is set, the count keeps rising past 60.
		if(iCountTime == 60 && !bShowAd){
			iCountTime = 0;
			bShowAd = true;

			if(!AppManager.instance.bkakinNoAd){
			}
		}
		this.Invoke("countTime", 1f);
	}
}
