// Replacement of the Oracle client (Devart.Data.Oracle), written for this project: OracleDataReader holds the rows
// the PostgreSQL reader gave, so that (as with Oracle) a reader left open does not block the next command on the
// same connection; numbers are read as Oracle's NUMBER is, converted to the type asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Oracle
{
	public class OracleDataReader : DbDataReader
	{
		private readonly string[] _Names;
		private readonly Type[] _Types;
		private readonly string[] _TypeNames;
		private readonly List<object[]> _Rows = new List<object[]>();
		private readonly int _RecordsAffected;
		private int _Index = -1;
		private bool _IsClosed;

		internal OracleDataReader(NpgsqlDataReader reader)
		{
			_Names = new string[reader.FieldCount];
			_Types = new Type[reader.FieldCount];
			_TypeNames = new string[reader.FieldCount];
			for (int i = 0; i < reader.FieldCount; ++i)
			{
				_Names[i] = reader.GetName(i);
				_Types[i] = reader.GetFieldType(i);
				_TypeNames[i] = reader.GetDataTypeName(i);
			}
			while (reader.Read())
			{
				object[] row = new object[reader.FieldCount];
				reader.GetValues(row);
				_Rows.Add(row);
			}
			_RecordsAffected = reader.RecordsAffected;
		}

		private object[] Row { get { return _Rows[_Index]; } }

		public override bool Read() { return !_IsClosed && ++_Index < _Rows.Count; }
		/// <summary>
		/// Always false, so only the first result set is held; dotConnect's reader can move on to
		/// further result sets.
		/// </summary>
		public override bool NextResult() { return false; }
		public override void Close() { _IsClosed = true; }
		public override int Depth { get { return 0; } }
		public override int FieldCount { get { return _Names.Length; } }
		public override bool HasRows { get { return _Rows.Count > 0; } }
		public override bool IsClosed { get { return _IsClosed; } }
		public override int RecordsAffected { get { return _RecordsAffected; } }
		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

		public override string GetName(int ordinal) { return _Names[ordinal]; }
		public override Type GetFieldType(int ordinal) { return _Types[ordinal]; }
		/// <summary>
		/// Gives PostgreSQL type names such as numeric or text, where dotConnect gives Oracle ones
		/// such as NUMBER or VARCHAR2.
		/// </summary>
		public override string GetDataTypeName(int ordinal) { return _TypeNames[ordinal]; }

		public override int GetOrdinal(string name)
		{
			int index = Array.FindIndex(_Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			if (index < 0)
				throw new IndexOutOfRangeException(name);
			return index;
		}

		public override object GetValue(int ordinal) { return Row[ordinal]; }
		public override bool IsDBNull(int ordinal) { return Row[ordinal] == DBNull.Value; }

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			Array.Copy(Row, values, count);
			return count;
		}

		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(Row[ordinal]); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(Row[ordinal]); }
		public override char GetChar(int ordinal) { return Convert.ToChar(Row[ordinal]); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(Row[ordinal]); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(Row[ordinal]); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(Row[ordinal]); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(Row[ordinal]); }
		public override Guid GetGuid(int ordinal) { return new Guid(Convert.ToString(Row[ordinal])); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(Row[ordinal]); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(Row[ordinal]); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(Row[ordinal]); }
		public override string GetString(int ordinal) { return Convert.ToString(Row[ordinal]); }

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			byte[] data = (byte[])Row[ordinal];
			if (buffer == null)
				return data.Length;
			int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
			Array.Copy(data, dataOffset, buffer, bufferOffset, count);
			return count;
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{
			string data = GetString(ordinal);
			if (buffer == null)
				return data.Length;
			int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
			data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
			return count;
		}

		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
	}
}
