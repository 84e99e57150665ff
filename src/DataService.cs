using UnityEngine;
using System.Collections.Generic;
using System.IO;
using SQLite4Unity3d;

public class DataService : MonoBehaviour{

	private SQLiteConnection _connection;

	public DataService(string DatabaseName)
	{
		#if UNITY_EDITOR
		var dbPath = string.Format(@"Assets/StreamingAssets/{0}", DatabaseName);
		#else
		// check if file exists in Application.persistentDataPath
		var filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
		if (!File.Exists(filepath)){
			Debug.Log("Database not in Persistent path");
			// if it doesn't ->
			var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);
			while (!loadDb.isDone) {
			}

			// then save to Application.persistentDataPath
			File.WriteAllBytes(filepath, loadDb.bytes);
			
			Debug.Log("Database written");
		}
		
		var dbPath = filepath;
		#endif
		_connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
		Debug.Log("Final PATH: " + dbPath);     
		
	}
	
	
	public void InitSQLite() {
		string stm = "CREATE TABLE IF NOT EXISTS [PurchaseData] ([TransactionID] TEXT, " +
			"[PurchaseDate] TEXT," +
				"[ProductID] TEXT," +
				"[IsoCurrencyCode] TEXT," +
				"[LocalizedPrice] TEXT," +
				"[Receipt] TEXT ," +
				"[Status] INTEGER ," +
				"PRIMARY KEY([TransactionID]));";
		
		_connection.Execute(stm);
	}
	
	public void InsertPurchaseDataToDB(PurchaseData productReceipt) {
		string selectQuery = "SELECT * FROM PurchaseData WHERE TransactionID = ?";
		var result = _connection.Query<PurchaseData>(selectQuery, productReceipt.TransactionID);
		
		
		
		if (result.Count == 0) {
			_connection.Insert(productReceipt);
		}
	}
	
	public void UpdateStatusOfTransaction(string _TransactionID,StatusPurchase status) {
		string selectQuery = "SELECT * FROM PurchaseData WHERE TransactionID = ?";
		var result = _connection.Query<PurchaseData>(selectQuery, _TransactionID);
		
		foreach (var item in result)
		{
			item.Status = (int) status;
			_connection.Update(item);
		}
		
		
	}
	
	public List<PurchaseData> GetListPurchasedData() {
		string selectQuery = "SELECT * FROM PurchaseData";
		var result = _connection.Query<PurchaseData>(selectQuery);
		return result;
	}
	
}
