/*
 * Tests the persistor's generic row access and login rules against the test database. It covers
 * loading, deleting and error codes, password change and refusal, and failover over an address
 * list. Db.Login makes the static Persistor that Db's helpers use.
 */
using System;
using System.Data;
using System.Data.Common;
using Devart.Data.Oracle;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// GAGPersistor on the PostgreSQL replacement, and the login rules it rests on.
	[Collection("db")]
	public class PersistorTests
	{
		[Fact]
		public void PersistorLoadsDeletesAndNamesTheUser()
		{
			Db.Run(() => {
				GAGPersistor persistor = Db.Login();
				Assert.Same(persistor, GAGPersistor.Persistor);
				Assert.Equal("gag_admin", persistor.GetSysUserName());
				int first = Db.Insert("gag_db_context", "name", "Sklad", "db_model", "SKLAD", "db_version", 1);
				int second = Db.Insert("gag_db_context", "name", "Sklad", "db_model", "SKLAD", "db_version", 2);
				Assert.True(second > first);

				Assert.Equal("Sklad", persistor.LoadObject("gag_db_context", first, "id, name")["name"]);
				// Both Sklad rows share model SKLAD, yet one row comes back, keyed by db_model.
				DataTable models = persistor.SimpleLoadTable("gag_db_context", "db_model", "name='Sklad'", null, "db_model", true, "db_model");
				Assert.Equal(1, models.Rows.Count);
				Assert.Equal("db_model", models.PrimaryKey[0].ColumnName);
				Assert.Equal(2, persistor.SimpleLoadTable("gag_db_context", "db_version", null, "db_version", null, false, null)
					.Select("db_version in (1, 2)").Length);

				persistor.Delete("gag_db_context", first);
				// LoadObject gives null for a missing id, while GAGDbContext.Load throws
				// RowNotInTableException.
				Assert.Null(persistor.LoadObject("gag_db_context", first, "*"));
				Assert.Throws<RowNotInTableException>(() => new GAGDbContext().Load(first));
				persistor.Delete("gag_db_context", "name='Sklad'");
				Assert.Equal(0, persistor.SimpleLoadTable("gag_db_context", "id", "name='Sklad'", null, null).Rows.Count);

				// A missing table fails with error code 942.
				Assert.Equal(942, Assert.Throws<OracleException>(() => persistor.SimpleLoadTable("gag_neni", "*")).Code);

				GAGPersistor.MonitorOn();
				Assert.Equal("Inicializován, aktivní", persistor.MonitorState);
				GAGPersistor.MonitorOff();
				Assert.Equal("Inicializován, neaktivní", persistor.MonitorState);
			});
		}

		[Fact]
		public void PasswordChangeTakesEffectAndBadPasswordIsRefused()
		{
			Db.Run(() => {
				// After the password with a quote is set, the old one fails with code 1017 and
				// "novéheslo", without the quote, logs in.
				Db.Login("gag_other").ChangePassword("nové\"heslo");
				try {
					OracleException refused = Assert.Throws<OracleException>(() => Db.Login("gag_other"));
					Assert.Equal(1017, refused.Code);
					GAGPersistor persistor = GAGPersistor.InitNewPersistor(Db.Connection, "gag_other", "novéheslo", false);
					persistor.Connection.Open();
					Assert.Equal(ConnectionState.Open, persistor.Connection.State);
				} finally {
					// Restores the password equal to the user name that the later logins expect.
					GAGPersistor.Persistor.ChangePassword("gag_other");
				}
				Assert.Equal("gag_other", Db.Login("gag_other").GetSysUserName());
			});
		}

		[Fact]
		public void AddressListFailsOverToTheNextAddress()
		{
			Db.Run(() => {
				DbConnectionStringBuilder setting = new DbConnectionStringBuilder { ConnectionString = Db.Connection };
				// Port defaults to 5432 when the setting has none.
				string host = (string)setting["Data Source"], port = setting.ContainsKey("Port") ? (string)setting["Port"] : "5432";
				// The first address can't resolve, so with FAILOVER=ON the connection must land on
				// the real host, which Server reports.
				setting["Data Source"] = "(ADDRESS_LIST=(FAILOVER=ON)(ADDRESS=(PROTOCOL=TCP)(HOST=nikde.invalid)(PORT=" + port + "))"
					+ "(ADDRESS=(PROTOCOL=TCP)(HOST=" + host + ")(PORT=" + port + ")))";
				GAGPersistor persistor = GAGPersistor.InitNewPersistor(setting.ConnectionString, "gag_admin", "gag_admin", false);
				persistor.Connection.Open();
				Assert.Equal(host, persistor.Connection.Server);
				Assert.Equal("gag_admin", persistor.GetSysUserName());

				setting["Data Source"] = "(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST=nikde.invalid)(PORT=" + port + ")))";
				GAGPersistor nowhere = GAGPersistor.InitNewPersistor(setting.ConnectionString, "gag_admin", "gag_admin", false);
				// With only the unresolvable address, opening fails with code 12545.
				Assert.Equal(12545, Assert.Throws<OracleException>(() => nowhere.Connection.Open()).Code);
			});
		}
	}
}
