// The app package's content, laid in the folder that stands for it (Application.dataPath, where
// WWW reads jar:file://dataPath!/assets/ENTRY): the purchase database that DataService copies to
// persistentDataPath on first use, built from its schema, and the picture SocialManager shares.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class AppPackage
    {
        /// <summary>The picture SocialManager shares: its PicturePath entry, under SocialConnectorTexture/.</summary>
        public const string SharePicture = "share.png";

        /// <summary>The PurchaseData table, as DataService.InitSQLite declares it.</summary>
        const string Schema = "CREATE TABLE [PurchaseData] ([TransactionID] TEXT, [PurchaseDate] TEXT, [ProductID] TEXT, " +
            "[IsoCurrencyCode] TEXT, [LocalizedPrice] TEXT, [Receipt] TEXT, [Status] INTEGER, PRIMARY KEY([TransactionID]));";

        /// <summary>A blank 1x1 PNG.</summary>
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>Lays the package in the data directory, unless it is there already.</summary>
        public static void Lay()
        {
            string assets = Path.Combine(Application.dataPath, "assets");
            string database = Path.Combine(assets, "PurchaseDatabase.bytes");
            if (File.Exists(database)) return;
            Directory.CreateDirectory(Path.Combine(assets, "SocialConnectorTexture"));
            File.WriteAllBytes(Path.Combine(assets, "SocialConnectorTexture", SharePicture), BlankPng);
            using (var db = new SQLite.SQLiteConnection(database)) db.Execute(Schema);
        }
    }
}
