/*
 * Holds one purchase record stored in the PurchaseData table, with TransactionID as primary key
 * and an integer Status.
 */
using UnityEngine;

using SQLite4Unity3d;

public class PurchaseData {

	[PrimaryKey]
	public string TransactionID {
		get;
		set;
	}
	
	public string PurchaseDate {
		get;
		set;
	}
	
	//PL Data
	public string ProductID {
		get;
		set;
	}
	
	public string IsoCurrencyCode
	{
		get;
		set;
	}

	
	public string LocalizedPrice {
		get;
		set;
	}

	
	public string Receipt {
		get;
		set;
	}
	
	public int Status {
		get;
		set;
	}
	
}
