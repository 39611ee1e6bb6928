// Replacement of the Oracle client (Devart.Data.Oracle), written for this project: OracleException carries in Code
// the Oracle error number that matches the PostgreSQL error (or connection failure) it was made from.
using System;
using System.Data.Common;
using System.Net.Sockets;
using Npgsql;

namespace Devart.Data.Oracle
{
	public class OracleException : DbException
	{
		public OracleException(int code, string message, Exception inner)
			: base(message, inner)
		{
			Code = code;
		}

		/// <summary>Oracle error number: 942 no such table, 1017 bad user or password, 12545 host not found, 0 any other.</summary>
		public int Code { get; private set; }

		internal static OracleException From(Exception e)
		{
			PostgresException pg = e as PostgresException;
			if (pg != null)
			{
				switch (pg.SqlState)
				{
					case "42P01": return new OracleException(942, "ORA-00942: " + pg.Message, e);
					case "28P01":
					case "28000": return new OracleException(1017, "ORA-01017: " + pg.Message, e);
				}
				return new OracleException(0, pg.Message, e);
			}
			for (Exception inner = e; inner != null; inner = inner.InnerException)
			{
				SocketException socket = inner as SocketException;
				if (socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.TryAgain || socket.SocketErrorCode == SocketError.NoData))
					return new OracleException(12545, "ORA-12545: " + socket.Message, e);
			}
			return new OracleException(0, e.Message, e);
		}
	}
}
