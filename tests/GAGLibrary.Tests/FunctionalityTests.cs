/*
 * Tests functionalities declared by assembly attributes against their database rows, and user
 * functionalities in database contexts. The first test deletes the two declared ids, writes them
 * through the comparer list and checks loading, the factory's choice of type and listings. The
 * second builds a user's items in memory with AddSafe and RemoveSafe, saves them and reads them
 * back per user and per context.
 */
using System;
using System.Data;
using System.Linq;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// Functionalities, database contexts and the users' functionalities in contexts.
	[Collection("db")]
	public class FunctionalityTests
	{
		[Fact]
		public void FunctionalitiesSaveLoadAndCompareWithTheAssembly()
		{
			Db.Run(() => {
				Db.Login();
				GAGApplication application = ApplicationTests.NewApplication("Funkce");
				// Reads the test assembly's attributes: 990001 a plain functionality, 990002 a run
				// functionality, both of model GAG.
				GAGExtendedFunctionalityList declared = new GAGExtendedFunctionalityList(typeof(Db).Assembly);
				// Deleting both ids first makes the comparison start from rows that don't exist.
				foreach (GAGExtendedFunctionality item in declared)
					new GAGExtendedFunctionality(item.Id.Value, null, null, null).Delete();
				try {
					Assert.Equal(new[] { false, true }, declared.OrderBy(f => f.Id).Select(f => f is GAGExtendedRunFunctionality));
					((GAGExtendedRunFunctionality)declared.Single(f => f.IsRun)).GAGApplication = application;
					GAGFunctionalityComparerList comparers = new GAGFunctionalityComparerList(declared);
					// Both declared items differ from the database, so two need updating; after
					// Update they compare equal.
					Assert.False(comparers.Compare());
					Assert.Equal(2, comparers.CountForUpdate);
					comparers.Update();
					Assert.True(new GAGFunctionalityComparerList(declared).Compare());
					// A changed description on one item leaves just that one to update.
					declared[0].Description = "jinak";
					comparers = new GAGFunctionalityComparerList(declared);
					Assert.False(comparers.Compare());
					Assert.Equal(1, comparers.CountForUpdate);

					// The factory returns the run type for the functionality saved with an
					// application, the plain type for the other.
					GAGExtendedRunFunctionality run = (GAGExtendedRunFunctionality)GAGExtendedFunctionality.ObjectFactory(990002);
					Assert.Equal("Funkce", run.GAGApplication.Name);
					Assert.IsNotType<GAGExtendedRunFunctionality>(GAGExtendedFunctionality.ObjectFactory(990001));
					Assert.True(GAGExtendedFunctionality.GetMaxId() >= 990002);
					GAGExtendedFunctionality plain = new GAGExtendedFunctionality();
					plain.Load(990001);
					plain.Name = "Prohlížení dat";
					plain.Save();
					Assert.Equal("Prohlížení dat", GAGExtendedFunctionality.ObjectFactory(990001).Name);

					// the listing's outer join keeps a functionality without application
					DataTable listing = new GAGExtendedFunctionalityList().LoadForListing();
					Assert.Equal(DBNull.Value, listing.Select("id = 990001")[0]["app_name"]);
					Assert.Equal("Funkce", listing.Select("id = 990002")[0]["app_name"]);
					GAGExtendedFunctionalityList all = new GAGExtendedFunctionalityList();
					all.Load();
					Assert.Equal(2, all.Count(f => f.Id >= 990001 && f.Id <= 990002));

					plain.Delete();
					// After deletion the factory still returns an object, only without a name.
					Assert.Null(GAGExtendedFunctionality.ObjectFactory(990001).Name);
					// one of an application not saved yet is stored without the application
					GAGExtendedFunctionality unsaved = new GAGExtendedRunFunctionality(990001, "Neuložená", "", new GAGApplication(), "GAG");
					unsaved.Save();
					Assert.IsNotType<GAGExtendedRunFunctionality>(GAGExtendedFunctionality.ObjectFactory(990001));
					unsaved.Delete();
					// Loading the deleted id throws NullReferenceException.
					Assert.Throws<NullReferenceException>(() => new GAGExtendedFunctionality().Load(990001));
				} finally {
					application.Delete();
				}

				GAGFunctionalityList attributes = new GAGFunctionalityList(typeof(Db).Assembly);
				// Find matches "Spuš" against the run functionality's name within model GAG;
				// another model finds nothing.
				Assert.Equal(990002, attributes.Find("Spuš", "GAG").Id);
				Assert.Null(attributes.Find("Spuš", "JINY"));
				// The assembly's ("gag", 3) and ("GAG", 3) give the same text, as the model is
				// shown upper-case.
				Assert.Equal(new GAGDbCompatibility("GAG", 3).ToString(), new GAGRelease(typeof(Db).Assembly).GAGDbCompatibility.ToString());
			});
		}

		[Fact]
		public void UserContextFunctionalitiesFollowTheirContexts()
		{
			Db.Run(() => {
				Db.Login();
				GAGApplication application = ApplicationTests.NewApplication("Kontexty");
				int id = GAGExtendedFunctionality.GetMaxId() + 1;
				GAGExtendedFunctionality run = new GAGExtendedRunFunctionality(id, "Spustit", "", application, "GAG");
				GAGExtendedFunctionality read = new GAGExtendedFunctionality(id + 1, "Číst", "", "GAG");
				GAGExtendedFunctionality other = new GAGExtendedFunctionality(id + 2, "Jiný model", "", "JINY");
				run.Save();
				read.Save();
				other.Save();
				int[] contexts = { Db.Insert("gag_db_context", "name", "Kontext A", "db_model", "GAG", "db_version", 3),
					Db.Insert("gag_db_context", "name", "Kontext B", "db_model", "GAG", "db_version", 3) };
				GAGUser user = Db.User("gag_other");
				try {
					GAGDbContextList contextList = new GAGDbContextList();
					contextList.Load();
					GAGDbContext a = contextList.Single(c => c.Id == contexts[0]), b = contextList.Single(c => c.Id == contexts[1]);
					Assert.Contains("GAG", new GAGDbContextList().GetDbModels());

					GAGUserContextFunctionalityList list = new GAGUserContextFunctionalityList();
					// Adding the same user, context and functionality again returns the existing
					// item.
					GAGUserContextFunctionality first = list.AddSafe(user, a, run);
					Assert.Same(first, list.AddSafe(user, a, run));
					list.AddSafe(user, a, read);
					list.AddSafe(user, a, other);
					list.AddSafe(user, b, run);
					// Removing the b item leaves three: run, read and other, all in context a.
					list.RemoveSafe(user, b, run);
					// unsaved items all have no id: the removed one must be that very item
					Assert.Same(first, list.Find(user, a, run));
					Assert.Equal(3, list.Count);
					list.Save();

					GAGUserContextFunctionalityList loaded = new GAGUserContextFunctionalityList();
					loaded.LoadFor(user);
					Assert.Equal(3, loaded.Count(u => u.GAGFunctionality.Id >= id));
					// a functionality without application comes through the outer join, as one that runs nothing
					Assert.Null(loaded.Single(u => u.GAGFunctionality.Id == id + 1).GAGRunFunctionality);
					Assert.Equal("Kontexty", loaded.Single(u => u.GAGFunctionality.Id == id).GAGRunFunctionality.GAGApplication.Name);
					// Context a gives run and read; the saved JINY item is left out, its model
					// differing from the context's GAG.
					Assert.Equal(new[] { id, id + 1 }, loaded.GetFor(a).Select(u => u.GAGFunctionality.Id.Value).OrderBy(i => i));
					Assert.Empty(loaded.GetFor(b));
					GAGApplicationList applications = new GAGApplicationList();
					applications.LoadFor(user);
					Assert.Contains(application, applications);

					GAGUserContextFunctionality single = new GAGUserContextFunctionality();
					single.Load(first.Id.Value);
					Assert.Equal(new[] { "gag_other", "Kontext A", "Spustit" }, new[] { single.GAGUser.Name, single.GAGDbContext.Name, single.GAGFunctionality.Name });

					loaded.RemoveSafe(user, a, read);
					loaded.Save();
					loaded = new GAGUserContextFunctionalityList();
					loaded.LoadFor(user);
					Assert.False(loaded.ContainsFunctionalityId(id + 1));
					Assert.True(loaded.ContainsFunctionalityId(id));
				} finally {
					// The run functionality goes with the application's delete; the others and
					// both contexts are removed one by one.
					application.Delete();
					read.Delete();
					other.Delete();
					foreach (int context in contexts)
						GAGPersistor.Persistor.Delete("gag_db_context", context);
				}
			});
		}
	}
}
