// Stand-in for the cz.belletix.db library: runs the service's statements on PostgreSQL (through Npgsql) in place of the Oracle server.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Npgsql;

namespace cz.belletix.db
{
	public class DBLib
	{
		#region Fields
		private string mConnectionString;
		#endregion

		#region Init
		public static DBLib CreateDBLib(string aType, string aName, string aConnectionString)
		{
			DBLib db = new DBLib();
			db.mConnectionString = aConnectionString;
			return db;
		}
		#endregion

		#region Commands
		public DataTable GetDataTable(string aSql, ParameterCollection aParameters)
		{
			DataTable dtbResult = new DataTable();
			using (NpgsqlConnection connection = new NpgsqlConnection(mConnectionString))
			using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(CreateCommand(connection, aSql, aParameters)))
			{
				adapter.Fill(dtbResult);
			}
			return dtbResult;
		}

		public int ExecuteNonQuery(string aSql, ParameterCollection aParameters)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(mConnectionString))
			{
				connection.Open();
				return CreateCommand(connection, aSql, aParameters).ExecuteNonQuery();
			}
		}

		private NpgsqlCommand CreateCommand(NpgsqlConnection aConnection, string aSql, ParameterCollection aParameters)
		{
			// Oracle: SELECT … FROM T A START WITH … CONNECT BY PRIOR A.X = A.Y
			aSql = Regex.Replace(aSql, @"^\s*SELECT (.+?) FROM (\w+) (\w+)\s+START WITH (.+?)\s+CONNECT BY PRIOR \w+\.(\w+) = \w+\.(\w+)\s*$",
				"WITH RECURSIVE CONNECT_BY AS (SELECT $3.* FROM $2 $3 WHERE $4 UNION ALL SELECT $3.* FROM $2 $3 JOIN CONNECT_BY ON CONNECT_BY.$5 = $3.$6) SELECT $1 FROM CONNECT_BY $3",
				RegexOptions.Singleline | RegexOptions.IgnoreCase);
			// Oracle: TO_DATE(…, 'dd.mm.rrrr')
			aSql = Regex.Replace(aSql, @"(TO_DATE\('[^']*','[^']*)rrrr", "${1}yyyy", RegexOptions.IgnoreCase);

			NpgsqlCommand command = new NpgsqlCommand(aSql, aConnection);
			command.Parameters.AddRange(aParameters.Parameters.ToArray());
			return command;
		}
		#endregion
	}

	public class ParameterCollection
	{
		#region Fields
		internal List<NpgsqlParameter> Parameters = new List<NpgsqlParameter>();
		#endregion

		#region Init
		public ParameterCollection(DBLib aDB)
		{
		}
		#endregion

		#region Parameters
		public void AddString(string aName, string aValue)
		{
			Parameters.Add(new NpgsqlParameter(aName, (object)aValue ?? DBNull.Value));
		}

		public void AddLong(string aName, object aValue)
		{
			Parameters.Add(new NpgsqlParameter(aName, Convert.ToInt64(aValue)));
		}

		public void AddDateTime(string aName, string aValue)
		{
			// Oracle: the date turned into text in the session's date format
			Parameters.Add(new NpgsqlParameter(aName, DateTime.Parse(aValue, CultureInfo.InvariantCulture).ToString("dd.MM.yyyy")));
		}
		#endregion
	}
}
