using System;
using System.Collections.Generic;
using Devart.Data.Oracle;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

// GAG's own application record is found by the entry assembly's GUID (AGAGApplication.GetNewRelease).
[assembly: System.Runtime.InteropServices.Guid("6d1c2f3e-5a7b-4c8d-9e0f-1a2b3c4d5e6f")]
// Functionalities and compatibility that GAGExtendedFunctionalityList and GAGRelease read from an assembly.
[assembly: GAGFunctionality(990001, "Prohlížení", "jen čtení", "GAG")]
[assembly: GAGRunFunctionality(990002, "Spuštění", "spustí aplikaci", "GAG")]
[assembly: GAGDbCompatibility("gag", 3)]

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// The database tests share GAGPersistor's one persistor, so they run one at a time.
	[CollectionDefinition("db", DisableParallelization = true)]
	public class DbCollection
	{
	}

	// Runs a test's body in a second AppDomain whose entry assembly is this test assembly, as GAG.exe is for the
	// library (OracleConnectionRAC and AGAGApplication read the entry assembly; under the test runner there is none).
	// The connection comes from the GAG_TEST_CONNECTION setting (scripts/test.sh sets it; scripts/db.sh's cluster else).
	internal static class Db
	{
		public static readonly string Connection = Environment.GetEnvironmentVariable("GAG_TEST_CONNECTION")
			?? "Data Source=127.0.0.1;Port=55432;Service Name=gag";

		private static AppDomain _Domain;

		public static void Run(CrossAppDomainDelegate body)
		{
			if (_Domain == null) {
				_Domain = AppDomain.CreateDomain("db", null, AppDomain.CurrentDomain.SetupInformation);
				_Domain.ExecuteAssembly(typeof(Db).Assembly.Location);
			}
			_Domain.SetData("body", body);
			_Domain.DoCallBack(RunBody);
			string failure = (string)_Domain.GetData("failure");
			if (failure != null)
				throw new Xunit.Sdk.XunitException(failure);
		}

		private static void RunBody()
		{
			AppDomain domain = AppDomain.CurrentDomain;
			domain.SetData("failure", null);
			try {
				((CrossAppDomainDelegate)domain.GetData("body"))();
			} catch (Exception e) {
				domain.SetData("failure", e.ToString());
			}
		}

		// Logs in through GAGPersistor as a user that scripts/db.sh creates (password = name).
		public static GAGPersistor Login(string user = "gag_admin")
		{
			GAGPersistor persistor = GAGPersistor.InitNewPersistor(Connection, user, user, false);
			persistor.Connection.Open();
			return persistor;
		}

		// Inserts a row (names and values in pairs) with a new id; for the tables the library only reads.
		public static int Insert(string table, params object[] namesAndValues)
		{
			int id = Convert.ToInt32(GAGPersistor.Persistor.GetSingleResult("SELECT gag_id_provider.NEXTVAL FROM dual"));
			List<string> names = new List<string> { "id" };
			using (OracleCommand command = GAGPersistor.Persistor.Connection.CreateCommand()) {
				command.Parameters.AddWithValue("id", id);
				for (int i = 0; i < namesAndValues.Length; i += 2) {
					names.Add((string)namesAndValues[i]);
					command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
				}
				command.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", names) + ") VALUES (:" + string.Join(", :", names) + ")";
				command.ExecuteNonQuery();
			}
			return id;
		}

		public static long Scalar(string query, params object[] namesAndValues)
		{
			using (OracleCommand command = GAGPersistor.Persistor.Connection.CreateCommand(query)) {
				for (int i = 0; i < namesAndValues.Length; i += 2)
					command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
				return Convert.ToInt64(command.ExecuteScalar());
			}
		}

		public static GAGUser User(string name)
		{
			GAGUser user = new GAGUser();
			user.Load(name);
			return user;
		}
	}
}
