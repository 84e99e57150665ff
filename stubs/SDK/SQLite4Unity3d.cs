// Stand-in for SQLite4Unity3d (SQLite for Unity): hands on to sqlite-net (namespace SQLite, the
// sqlite-net-pcl package), which does the real work on a real SQLite file.
using System;
using System.Linq;
using SQLite;

namespace SQLite4Unity3d
{
	/// <summary>The open flags the scripts combine; numbers as in SQLite.</summary>
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadWrite = 2,
		Create = 4
	}

	/// <summary>Marks the key column of a row class.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	/// <summary>A connection to a database file; everything but Update is sqlite-net's own.</summary>
	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
			: base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks)
		{
		}

		/// <summary>
		/// sqlite-net knows only its own key attribute, so the row is updated here by the column
		/// marked with this namespace's PrimaryKey.
		/// </summary>
		public new void Update(object obj)
		{
			TableMapping map = GetMapping(obj.GetType());
			TableMapping.Column key = map.Columns.First(c => c.PropertyInfo.IsDefined(typeof(PrimaryKeyAttribute), true));
			TableMapping.Column[] others = map.Columns.Where(c => c != key).ToArray();
			string sql = string.Format("update \"{0}\" set {1} where \"{2}\" = ?", map.TableName,
				string.Join(", ", others.Select(c => "\"" + c.Name + "\" = ?")), key.Name);
			object[] args = others.Select(c => c.GetValue(obj)).Concat(new[] { key.GetValue(obj) }).ToArray();
			Execute(sql, args);
		}
	}
}
