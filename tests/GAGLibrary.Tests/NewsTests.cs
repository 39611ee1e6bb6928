/*
 * Tests news and error reports with their groups. Each test inserts a group directly, round-trips
 * its subscription, saves an item twice, loads it back, and checks listings and counts since a
 * time before and after deletion. Finally blocks remove the group's items by SQL before the group
 * itself.
 */
using System;
using System.Data;
using System.Linq;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// News and news groups, errors and error groups.
	[Collection("db")]
	public class NewsTests
	{
		[Fact]
		public void NewsAreSavedListedCountedAndDeleted()
		{
			Db.Run(() => {
				Db.Login();
				GAGUser author = GAGUserList.GetCurrentUser();
				int groupId = Db.Insert("gag_news_group", "id_user", author.Id, "name", "Novinky testu", "description", "pokus");
				try {
					GAGNewsGroupList groups = new GAGNewsGroupList();
					groups.Load();
					GAGNewsGroup group = groups.Single(g => g.Id == groupId);
					Assert.Equal("gag_admin", group.User.Name);
					// Only the numeric part of the subscription text survives the round trip,
					// leaving just groupId.
					groups.Subscribe(groupId + ";x");
					GAGNewsGroupList.SaveSubscribedIds(groups);
					groups.ClearSubscribe();
					// Save, clear and load show the subscription persists rather than staying in
					// memory.
					GAGNewsGroupList.LoadSubscribedIds(groups);
					Assert.Equal(new[] { groupId }, groups.SubscribeList.GetIds());

					// One second back, so items saved during the test count as newer than it.
					DateTime before = DateTime.Now.AddSeconds(-1);
					// The subject's outer spaces are gone after loading; the second Save updates
					// the same row with the new message.
					GAGNews news = new GAGNews(author, group) { Subject = " Nová verze ", Message = "Vyšla verze 2." };
					news.Save();
					news.Message = "Vyšla verze 2.1.";
					news.Save();
					GAGNews loaded = new GAGNews();
					loaded.Load(news.Id.Value);
					Assert.Equal(new[] { "Nová verze", "Vyšla verze 2.1.", "Novinky testu", "gag_admin" },
						new[] { loaded.Subject, loaded.Message, loaded.NewsGroup.Name, loaded.User.Name });

					DataRow row = groups.SubscribeList.LoadNewsListForListing().Rows.Cast<DataRow>().Single();
					Assert.Equal(new object[] { "gag_admin", "Nová verze", "Novinky testu" }, new[] { row["user_name"], row["subject"], row["group_name"] });
					Assert.Equal(1, groups.SubscribeList.GetCountOfNews(before));
					Assert.Equal(0, groups.SubscribeList.GetCountOfNews(DateTime.Now.AddMinutes(1)));
					// A list with no subscriptions counts no news.
					Assert.Equal(0, new GAGNewsGroupList().GetCountOfNews(before));

					news.Delete();
					Assert.Equal(0, groups.SubscribeList.GetCountOfNews(before));
				} finally {
					Db.Scalar("DELETE FROM gag_news WHERE id_news_group = :id", "id", groupId);
					GAGPersistor.Persistor.Delete("gag_news_group", groupId);
				}
			});
		}

		[Fact]
		public void ErrorsAreSavedListedCountedAndDeleted()
		{
			Db.Run(() => {
				Db.Login();
				GAGUser author = GAGUserList.GetCurrentUser();
				int groupId = Db.Insert("gag_error_group", "id_user", author.Id, "name", "Chyby testu", "description", "pokus");
				try {
					GAGErrorsGroupList groups = new GAGErrorsGroupList();
					groups.Load();
					// Keeping only the test's group lets AllSubscribe subscribe just it, so the id
					// string equals its id.
					groups.RemoveAll(g => g.Id != groupId);
					groups.AllSubscribe();
					GAGErrorsGroupList.SaveSubscribedIds(groups);
					groups.ClearSubscribe();
					GAGErrorsGroupList.LoadSubscribedIds(groups);
					Assert.Equal(groupId.ToString(), groups.SubscribeList.GetIdsAsString());

					DateTime before = DateTime.Now.AddSeconds(-1);
					GAGErrors error = new GAGErrors(author, groups[0]) { Subject = "Pád", Message = "Spadlo to.", AppName = "Kalkulačka" };
					error.Save();
					// IsFixed reaches the database through the second Save and shows as true in
					// the listing.
					error.IsFixed = true;
					error.Save();
					GAGErrors loaded = new GAGErrors();
					loaded.Load(error.Id.Value);
					Assert.True(loaded.IsFixed);
					Assert.Equal(new[] { "Pád", "Kalkulačka", "Chyby testu" }, new[] { loaded.Subject, loaded.AppName, loaded.ErrorsGroup.Name });

					DataRow row = groups.LoadErrorsListForListing().Rows.Cast<DataRow>().Single();
					Assert.Equal(new object[] { "gag_admin", "Spadlo to.", true }, new[] { row["user_name"], row["message"], row["is_fixed"] });
					Assert.Equal(1, groups.GetCountOfErrors(before));
					GAGErrorsList all = new GAGErrorsList();
					all.Load();
					Assert.Contains(error, all);

					error.Delete();
					Assert.Equal(0, groups.GetCountOfErrors(before));
				} finally {
					Db.Scalar("DELETE FROM gag_error WHERE id_error_group = :id", "id", groupId);
					GAGPersistor.Persistor.Delete("gag_error_group", groupId);
				}
			});
		}
	}
}
