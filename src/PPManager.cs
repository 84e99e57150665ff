using UnityEngine;

/// <summary>
/// Saved values kept in PlayerPrefs under their own keys, so code that reads or writes the same
/// keys directly sees the same values: a purchase key holds the string "1" once bought ("0" or
/// nothing before), other values are ints. iClearStgNum follows "ClearStgNum" each time it is read
/// or written through getPP/setPP.
/// </summary>
public class PPManager
{
	public static readonly PPManager instance = new PPManager();
	public int iClearStgNum;

	public string getPPPurchase( string strKey )
	{
		return "1" == PlayerPrefs.GetString( strKey ) ? "1" : "0";
	}

	public void setPPPurchase( string strKey )
	{
		PlayerPrefs.SetString( strKey, "1" );
	}

	public int getPP( string strKey )
	{
		int iValue = PlayerPrefs.GetInt( strKey );
		if( "ClearStgNum" == strKey )
		{
			iClearStgNum = iValue;
		}
		return iValue;
	}

	public void setPP( string strKey, int iValue )
	{
		PlayerPrefs.SetInt( strKey, iValue );
		if( "ClearStgNum" == strKey )
		{
			iClearStgNum = iValue;
		}
	}
}
