using System;
using UnityEngine;

/// <summary>
/// Asks for a purchase receipt to be verified before items are granted. There is no verification
/// server to ask, so every receipt is refused: the callback gets false at once.
/// </summary>
public class PurchaseVerify : MonoBehaviour
{
	public void ValidationReceipt( PurchaseData data, Action<bool> callback )
	{
		Debug.Log( "PurchaseVerify: no verification server; receipt of " + data.TransactionID + " refused" );
		callback( false );
	}
}
