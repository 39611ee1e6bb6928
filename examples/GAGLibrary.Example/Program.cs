/*
 * Registers a release folder in the database from the command line: /path (default the current
 * folder) is made absolute, and /con, /uid and /pwd set up the persistor, whose connection is
 * opened here and closed in the outer finally on every way out. The program saves the application
 * for the release info at index 0 of the list built from the path. It then stops with 1 when that
 * version is already stored, and otherwise updates the functionalities, zips the folder and saves
 * the release, returning 0.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using GALMEZA.GAG.GAGLibrary;

[assembly: AssemblyTitle("Ukázka GAGLibrary")]
[assembly: AssemblyDescription("Zaregistruje složku vydání v databázi jako vydání aplikace.")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: Guid("0cdda151-3c4b-4d89-b37c-34f0d2177335")]
[assembly: GAGDbCompatibility("GAG", 1)]
[assembly: GAGRunFunctionality(901, "Ukázka GAGLibrary", "Spuštění ukázky GAGLibrary", "GAG")]

namespace GALMEZA.GAG.GAGLibrary.Example
{
	/// <summary>
	/// Zaregistruje složku vydání (.exe nebo složka s manifestem gag.inf) v databázi jako vydání aplikace:
	/// GAGLibrary.Example.exe /uid:uživatel /pwd:heslo /con:připojení /path:složka
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			CommandLine commandLine = new CommandLine(args);
			string path = Path.GetFullPath(commandLine.ParameterValue("/path", "."));
			GAGPersistor.InitNewPersistor(commandLine.ParameterValue("/con"), commandLine.ParameterValue("/uid"), commandLine.ParameterValue("/pwd"), false);
			GAGPersistor.Persistor.Connection.Open();
			try {
				GAGReleaseInfo releaseInfo = new GAGReleaseInfoList(path)[0];
				GAGApplication application = GAGApplication.GetByReleaseInfoSafe(releaseInfo);
				// The application is saved before the version check, so it stays saved even when
				// the method then returns 1.
				application.Save();
				if (GAGReleaseList.IsExists(application, releaseInfo.Version)) {
					Console.WriteLine("Vydání {0} aplikace {1} už v databázi je.", releaseInfo.Version, application.Name);
					return 1;
				}

				// funkcionality vydání; spouštěcí patří k aplikaci
				foreach (GAGExtendedFunctionality functionality in releaseInfo.FunctionalityList) {
					if (functionality is GAGExtendedRunFunctionality) {
						((GAGExtendedRunFunctionality)functionality).GAGApplication = application;
					}
				}
				GAGFunctionalityComparerList comparerList = new GAGFunctionalityComparerList(releaseInfo.FunctionalityList);
				comparerList.Compare();
				comparerList.Update();

				// vydání s obsahem složky zabaleným do ZIP
				GAGRelease release = new GAGRelease(releaseInfo);
				release.Application = application;
				// A new GUID per run gives the temporary zip a name no other run uses.
				release.ZipFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
				ZipFile.CreateFromDirectory(path, release.ZipFile);
				// The zip is deleted even when Save throws, so no copy of the folder is left in
				// the temp folder.
				try {
					release.Save();
				} finally {
					File.Delete(release.ZipFile);
				}
				Console.WriteLine("Aplikace {0} (id {1}): uloženo vydání {2} (id {3}), funkcionalit ke změně {4}.",
					application.Name, application.Id, release.Version, release.Id, comparerList.CountForUpdate);
				return 0;
			} finally {
				GAGPersistor.Persistor.Connection.Close();
			}
		}
	}
}
