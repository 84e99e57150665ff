using UnityEngine;

/// <summary>
/// What chapters 8-14 need of StgBase beside its shared part: the drawer's dial lock, Stg10's
/// talk statuses, the battles' state and the scene objects only those chapters use.
/// </summary>
public abstract partial class StgBase
{
	// The drawer's dial lock: each chapter's setDaiyaruNum turns wheel 1-3 (the counters, 0-9),
	// notes that the wheel was touched (bDaiyaru*) and opens the lock (bDaiyaruLockOpen) on its
	// number; its resetBgZmOpt sets the counters back to 0 when the zoom closes.
	protected int iDaiyaruCounterOne, iDaiyaruCounterTwo, iDaiyaruCounterThree;
	protected bool bDaiyaruOne, bDaiyaruTwo, bDaiyaruThree, bDaiyaruLockOpen;

	// Stg10's talk statuses of Shiro and Kuro, a "0"/"1" per topic heard
	protected string strSiroTalkStatus = "0000", strKuroTalkStatus = "0000";

	// Set when a battle starts (Stg10, Stg14; Stg14 also hides the Search menu's Reset).
	protected bool bResetBtnOff;

	// Backgrounds greyed by the talk (Stg9).
	protected bool bBgGlayColor;

	// The event backdrop behind the black-screen cards (Stg12, Stg14) and Stg12's second fade.
	protected GameObject goEventBuck;
	protected GameObject goFadeInOut2;

	// Stg12's archive 5 (set with bArchiveItem5).
	protected bool bArchiveSyuki1005;
}
