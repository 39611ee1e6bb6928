/*
 * Holds the application's per-user state: the view mode, the user's folders of functionality
 * links, a link history, the form status and the column sorting. It persists all of these into the
 * settings XML and builds launch and export actions from a link's latest release. The database
 * contexts, the user's functionalities and the news and errors groups are loaded lazily on first
 * read of their properties. CacheClear drops those caches and runs on every StateChanged event.
 * After the functionality list is cleared or loaded, each folder and history link is rebound by
 * id, so links never point at objects from an earlier load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using GAGLibrary = GALMEZA.GAG.GAGLibrary;

namespace GAG
{
	class AGAG : GAGLibrary.AGAGApplication
	{
		public ColumnSortingState ColumnSortingState { get; } = new ColumnSortingState();

		public View ViewMode { get; set; } = View.SmallIcon;
		public UserFolderList UserFolderList { get; }
            = new UserFolderList();

		public UcfHistoryLinkList UcfHistoryLinkList { get; } = new UcfHistoryLinkList(10);

		const string KeyOther = "Other";
		const string KeyViewMode = "ViewMode";
		const string KeyLastTempCleared = "LastTempCleared";
		const string AttrValue = "value";

		public Form1Status FormStatus { get; } = new Form1Status();

		/// <summary>
		/// TemporaryDepth is passed to the base AlignTemporary. TemporaryPeriode is the number of
		/// days CheckClearedTemp allows between clears.
		/// </summary>
		const int TemporaryDepth = 3;
		const int TemporaryPeriode = 30;

		/// <summary>
		/// Set to now by AlignTemporary and read from settings by LoadOther, which falls back to
		/// 2000-01-01 when the element is missing.
		/// </summary>
		DateTime _LastTempCleared;

		public AGAG( GAGLibrary.CommandLine commandLine )
			: base( commandLine )
		{
			LastExportAppDirectory = GAGLibrary.GAGApplication.GetGAGSystemPath();

			// Any state change drops the lazy caches, so the next read of a list reloads it for
			// the new state.
			this.StateChanged += AGAG_StateChanged;
		}

		void AGAG_StateChanged(object sender, StateChangeEventArgs args)
		{
			CacheClear();
		}

		/// <summary>
		/// Returns empty for a null link. The /monitor switch is forwarded only when this process
		/// was started with it. The link must already be bound to a functionality, because the
		/// command comes from the last release of that functionality's application. The second
		/// argument is a fixed literal rather than Password.
		/// </summary>
		internal string GetCommandLine(UcfLink ucfLink, string currentConnectionString)
		{
			if (ucfLink == null)
				return String.Empty;

			var monitorSwitch = CommandLine.IsExistSwitch("/monitor") ? "/monitor" : null;

			return ucfLink.GAGUserContextFunctionality.GAGRunFunctionality.GAGApplication.GetLastRelease().GetCommandLine(
				UserId,
				"<heslo>",
				currentConnectionString,
				ucfLink.UcfId,
				monitorSwitch);
		}

		/// <summary>
		/// Same lookup and arguments as GetCommandLine, but asks the release for the arguments
		/// alone.
		/// </summary>
		internal string GetCommandLineArgs(UcfLink ucfLink, string currentConnectionString)
		{
			if (ucfLink == null)
				return String.Empty;

			var monitorSwitch = CommandLine.IsExistSwitch("/monitor") ? "/monitor" : null;

			return ucfLink.GAGUserContextFunctionality.GAGRunFunctionality.GAGApplication.GetLastRelease().GetCommandLineArgs(
				UserId,
				"<heslo>",
				currentConnectionString,
				ucfLink.UcfId,
				monitorSwitch);
		}

		/// <summary>
		/// Downloads the link's latest release into the given directory. ExportAppToFile below
		/// writes it as an archive file instead.
		/// </summary>
		public void ExportAppToDirectory(UcfLink ucfLink, String path)
		{
			ucfLink.GAGUserContextFunctionality.GAGRunFunctionality.GAGApplication.GetLastRelease().Download(path);
		}

		public void ExportAppToFile(UcfLink ucfLink, String fileName)
		{
			ucfLink.GAGUserContextFunctionality.GAGRunFunctionality.GAGApplication.GetLastRelease().DownloadArchive(fileName);
		}

		/// <summary>
		/// The persistor is changed first, so if it throws, Password keeps its old value.
		/// </summary>
		internal void ChangePassword(string newPassword)
		{
			GAGLibrary.GAGPersistor.Persistor.ChangePassword(newPassword);
			Password = newPassword;
		}

		/// <summary>
		/// Nulling the fields makes each lazy getter reload on its next read. Relinking with a null
		/// list sets every link's functionality to null.
		/// </summary>
		internal void CacheClear()
		{
			_GAGDbContextList = null;
			_UserContextFunctionalityList = null;
			_NewsGroupList = null;
			_ErrorsGroupList = null;
			LinkingUserFolderListWithUserContextFunctionalityList();
		}

		/// <summary>
		/// Only whole calendar days count. A clear on the 1st gives false on the 31st (30 days) and
		/// true on the 32nd (31 days).
		/// </summary>
		public Boolean CheckClearedTemp()
		{
			return ((DateTime.Today - _LastTempCleared.Date).Days > TemporaryPeriode);
		}

		/// <summary>
		/// Reads the SP value under the .NET 3.5 setup key, with 0 when the value is absent. Any
		/// failure is rethrown wrapped, with the original as the inner exception.
		/// </summary>
		internal int GetFW35SP()
		{
			var res = 0;

			try
			{
				res = Convert.ToInt32(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "SP", 0));
			}
			catch (Exception ex)
			{
				throw new Exception("Nepodařilo se ověření verze běhového prostředí.", ex);
			}

			return res;
		}

		/// <summary>
		/// With a loaded list, each link takes the first functionality with a matching Id. A link
		/// with no match keeps whatever it had before.
		/// </summary>
		private void LinkingUserFolderListWithUserContextFunctionalityList()
		{
			foreach (var userFolder in UserFolderList)
				foreach (var ucfLink in userFolder.UcfLinkList)
					if (_UserContextFunctionalityList == null)
						ucfLink.GAGUserContextFunctionality = null;
					else
					{
						var filteredByLinkProp = _UserContextFunctionalityList.Where(item => item.Id == ucfLink.UcfId);
						if (filteredByLinkProp.Any())
							ucfLink.GAGUserContextFunctionality = filteredByLinkProp.First();
					}

			foreach (var ucfLink in UcfHistoryLinkList)
				if (_UserContextFunctionalityList == null)
					ucfLink.GAGUserContextFunctionality = null;
				else
				{
					var filteredByLinkProp = _UserContextFunctionalityList.Where(item => item.Id == ucfLink.UcfId);
					if (filteredByLinkProp.Any())
						ucfLink.GAGUserContextFunctionality = filteredByLinkProp.First();
				}
		}

		/// <summary>
		/// The base document is extended with the Other element and then each helper's section. The
		/// result is written to UserAppStorage before it is returned.
		/// </summary>
		public override XmlDocument SaveSettings()
		{
			var document = base.SaveSettings();
			SaveOther(document);
			UserFolderList.Save( document.DocumentElement );
			UcfHistoryLinkList.Save(document.DocumentElement);
			FormStatus.Save(document.DocumentElement);
            ColumnSortingState.Save(document.DocumentElement);
			document.Save(this.UserAppStorage);
			return document;
		}

		public override XmlDocument LoadSettings()
		{
			var document = base.LoadSettings();
			// A null document from the base means nothing is stored, so every current value stays
			// as it is.
			if (document == null)
				return null;

			LoadOther(document);
			UserFolderList.Load(document.DocumentElement);
			UcfHistoryLinkList.Load(document.DocumentElement);
			FormStatus.Load(document.DocumentElement);
            ColumnSortingState.Load(document.DocumentElement);
			return document;
		}

		/// <summary>
		/// Writes an Other element with ViewMode and LastTempCleared children, each holding its
		/// value in a value attribute. The date uses the invariant culture so LoadOther can parse
		/// it the same way on any locale.
		/// </summary>
		private void SaveOther(XmlDocument document)
		{
			XmlNode node = document.DocumentElement.AppendChild(
				document.CreateNode(XmlNodeType.Element, KeyOther, null));

			node.AppendChild(document.CreateNode(XmlNodeType.Element, KeyViewMode, null)).
				Attributes.Append(document.CreateAttribute(AttrValue)).Value =
				ViewMode.ToString();

			node.AppendChild(document.CreateNode(XmlNodeType.Element, KeyLastTempCleared, null)).
				Attributes.Append(document.CreateAttribute(AttrValue)).Value =
				_LastTempCleared.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		private void LoadOther(XmlDocument document)
		{
			// Without an Other element, _LastTempCleared keeps its default year-1 value, so
			// CheckClearedTemp reports true.
			var node = document.DocumentElement[KeyOther];
			if (node == null)
				return;

			XmlNode subNode;
			subNode = node[KeyViewMode];
			if (subNode != null)
				ViewMode = (View)Enum.Parse(typeof(View), subNode.Attributes[AttrValue].Value);

			if ((subNode = node[KeyLastTempCleared]) != null)
				_LastTempCleared = Convert.ToDateTime(subNode.Attributes[AttrValue].Value, System.Globalization.CultureInfo.InvariantCulture);
			else
				_LastTempCleared = new DateTime(2000, 1, 1);
		}

		/// <summary>
		/// The release is downloaded before Run, so the new process finds its files. That process
		/// gets this process's id and the entry assembly's directory, then the first open form is
		/// closed.
		/// </summary>
		public void Actualize(GAGLibrary.GAGRelease release)
		{
			// Ziskani odkazu na aktualni aktivni process
			var process = Process.GetCurrentProcess();
			// Temp adresar pro instalaci nove verze
			var directory = release.GetVersionPath();
			// Stazeni noveho release
			release.Download(directory);
			// Adresar s aktualni aktivni verzi (patri mu process.Id)
			var parentDirectory = Path.GetDirectoryName( Assembly.GetEntryAssembly().Location);
			// Argumenty pro spusteni noveho releasu
			var args = string.Format("/UPDATE /ProcessId:{0} /path:\"{1}\"", process.Id, parentDirectory);
			// Spusteni noveho release
			release.Run(args, true);

			// Zkusime na aktualni instanci zavolat proceduru pro jeji zavreni (zavreni hlavniho okna; CloseMainWindow proces pod Mono jen ukonci)
			Application.OpenForms[0].Close();
			// Close and Dispose free the Process component's handle. They do not end the process.
			process.Close();

			process.Dispose();
		}

		/// <summary>
		/// Returns the first context whose required database model is "GAG", or null when none
		/// matches.
		/// </summary>
		private GAGLibrary.GAGDbContext GetGAGDbContext()
		{
			foreach (GAGLibrary.GAGDbContext item in DbContextList)
				if (item.GAGDbCompatibility.DbModelRequired == "GAG")
					return item;

			return null;
		}

		private GAGLibrary.GAGDbContextList _GAGDbContextList;

		/// <summary>
		/// Loads only while IsConnected. When disconnected it returns null and tries again on the
		/// next read.
		/// </summary>
		public GAGLibrary.GAGDbContextList DbContextList
		{
			get
			{
				if (_GAGDbContextList == null && IsConnected)
				{
					_GAGDbContextList = new GAGLibrary.GAGDbContextList();
					_GAGDbContextList.Load();
				}
				return _GAGDbContextList;
			}
		}

		private GAGLibrary.GAGUserContextFunctionalityList _UserContextFunctionalityList;

		/// <summary>
		/// After loading the list for CurrentUser, folder and history links are bound to the new
		/// objects.
		/// </summary>
		public GAGLibrary.GAGUserContextFunctionalityList UserContextFunctionalityList
		{
			get
			{
				if (_UserContextFunctionalityList == null)
				{
					_UserContextFunctionalityList = new GAGLibrary.GAGUserContextFunctionalityList();
					_UserContextFunctionalityList.LoadFor(CurrentUser);

					LinkingUserFolderListWithUserContextFunctionalityList();
				}
				return _UserContextFunctionalityList;
			}
		}

		/// <summary>
		/// Builds a new list on each call, holding only the context's functionalities that have a
		/// run functionality.
		/// </summary>
		public GAGLibrary.GAGUserContextFunctionalityList GetUserContextRunFunctionalityList(GAGLibrary.GAGDbContext dbContext)
		{
			var result = new GAGLibrary.GAGUserContextFunctionalityList();

			result.AddRange(UserContextFunctionalityList.GetFor(dbContext).Where(it => it.GAGRunFunctionality!= null));

			return result;
		}

		/// <summary>
		/// Searches the GAG database context only. FirstOrDefault gives null when the id is absent.
		/// </summary>
		internal GAGLibrary.GAGUserContextFunctionality GetRunUcf(int functionalityId)
		{
			return UserContextFunctionalityList.GetFor(GetGAGDbContext()).FirstOrDefault(it => it.GAGFunctionality.Id == functionalityId);
		}

		/// <summary>
		/// Records the clear time, so CheckClearedTemp stays false for the next 30 days.
		/// </summary>
		public void AlignTemporary()
		{
			base.AlignTemporary(TemporaryDepth);
			_LastTempCleared = DateTime.Now;
		}

		public string LastExportAppDirectory { get; set; }

		private GAGLibrary.GAGNewsGroupList _NewsGroupList;
		/// <summary>
		/// Any exception while loading or counting yields false, so callers treat a failure as no
		/// news.
		/// </summary>
		public Boolean HaveIANews
		{
			get
			{
				try
				{
					return NewsGroupList.SubscribeList.GetCountOfNews(GAGLibrary.GAGNews.LastViewed) > 0; //get the news count
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The list and the user's subscribed ids are both loaded once and then cached until
		/// CacheClear.
		/// </summary>
		public GAGLibrary.GAGNewsGroupList NewsGroupList
		{
			get
			{
				if (_NewsGroupList == null)
				{
					_NewsGroupList = new GAGLibrary.GAGNewsGroupList();
					_NewsGroupList.Load();
					GAGLibrary.GAGNewsGroupList.LoadSubscribedIds(_NewsGroupList);
				}
				return _NewsGroupList;
			}
		}

		const int GAG_NEWS_MANAGER_ID = 278;

		internal GAGLibrary.GAGUserContextFunctionality GetNewsRunUcf()
		{
			return GetRunUcf(GAG_NEWS_MANAGER_ID);
		}

		/// <summary>
		/// True only when the news manager functionality can be run in the GAG context.
		/// </summary>
		internal Boolean IsNewsApprove => GetNewsRunUcf() != null; // UCF del-flag a run-ucf zmizi z uzivatelova kontextu

		internal Boolean WasSubscribeSet => GAGLibrary.GAGNewsGroupList.WasSubscribedIdsSaved();

		internal GAGLibrary.GAGNews GetNewNews()
		{
			return new GAGLibrary.GAGNews(CurrentUser, null);
		}

		private GAGLibrary.GAGErrorsGroupList _ErrorsGroupList;
		/// <summary>
		/// Like HaveIANews, a failure while loading or counting reads as no errors.
		/// </summary>
		public Boolean HaveIAErrors
		{
			get
			{
				try
				{
					return ErrorsGroupList.SubscribeList.GetCountOfErrors(GAGLibrary.GAGErrors.LastViewed) > 0;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}
		public GAGLibrary.GAGErrorsGroupList ErrorsGroupList
		{
			get
			{
				if (_ErrorsGroupList == null)
				{
					_ErrorsGroupList = new GAGLibrary.GAGErrorsGroupList();
					_ErrorsGroupList.Load();
					GAGLibrary.GAGErrorsGroupList.LoadSubscribedIds(_ErrorsGroupList);
				}
				return _ErrorsGroupList;
			}
		}
		const int GAG_ERRORS_MANAGER_ID = 279;
		internal GAGLibrary.GAGUserContextFunctionality GetErrorsRunUcf()
		{
			return GetRunUcf(GAG_ERRORS_MANAGER_ID);
		}
		/// <summary>
		/// True only when the errors manager functionality can be run in the GAG context.
		/// </summary>
		internal Boolean IsErrorsApprove => GetErrorsRunUcf() != null; // UCF del-flag a run-ucf zmizi z uzivatelova kontextu
	}
}
