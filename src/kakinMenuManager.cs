/*
 * Shows the stored purchase history: call_history opens the purchase database, makes sure its
 * table exists, adds a BackLog popup that closes on its reset button, and fills the popup's label
 * with each record's transaction ID, date, product ID and a status mark.
 */
using System.Collections.Generic;
using UnityEngine;


public class kakinMenuManager : MonoBehaviour {
	void call_history(){
		Debug.Log("--- xxx ---");

		DataService ds = new DataService("PurchaseDatabase.bytes");
		ds.InitSQLite();

		GameObject go = NGUITools.AddChild(gameObject, Resources.Load ("BackLog") as GameObject);
		UIEventListener.Get(go.transform.Find("reset").gameObject).onClick += (GameObject goReset)=>{
			NGUITools.Destroy(go);
		};
		List<PurchaseData> listPurchaseData = ds.GetListPurchasedData();
		string objStr = "";
		foreach (var item in listPurchaseData)
		{
			
			objStr = objStr + item.TransactionID + " --|-- " + item.PurchaseDate + "\n";
			// Status 0 shows △, 1 shows ×, and any other value ○.
			objStr = objStr +item.ProductID + " --|-- " + (item.Status == 0 ? "△": 
				                                              item.Status == 1 ? "×" : "○");
			objStr = objStr + "\n\n";
			
		}
		
		go.transform.Find("Scroll View/Logtext").GetComponent<UILabel>().text = objStr;

		go.transform.Find("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		
		go.SetActive(true);
	}
}
