using System.Collections;
using UnityEngine;

/// <summary>
/// Short story 2: it runs its talk table from talk 1 to talk 3 and then returns to Mypage.
/// Short stories 3-9 do the same, each with its own table (setProfileCsvData reads iProfileNum).
/// </summary>
public class Profile2 : StgBase
{
	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		iNowBg = 37;
		setObjBaseBg37();
		setObjOpteBg37();
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._Play("kaisoubgm");
		strBeforBGMName = "kaisoubgm";
		setProfileCsvData();
		setButtonColorGray();
		StartCoroutine("scFirstAction");
	}

	IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		ctrlTalk(1, true, true);
	}

	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		if (strArrArg[0] == "3")
		{
			this.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			// The profile flag is cleared before leaving, as in Profile1.
			AppManager.instance.bProfileFlg = false;
			base.nextScene(new string[]
			{
				"Mypage"
			});
		}
	}
}
