/*
 * Tests reading release metadata from the example executable, from a folder that holds it and from
 * a zip of that folder, and checks that a gag.inf manifest overrides the executable. Each test
 * works in its own temporary directory, which the constructor creates and Dispose deletes with all
 * its contents. xUnit builds a new instance for each test, so no files carry over between tests.
 * ReleaseFolder and AssertIsTheExample let several tests share one release and one set of expected
 * values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// Release information from an .exe (GAGAssemblyExplorer in a second AppDomain), from a
	// folder or its gag.inf manifest, from a zip; GAGUploader; and GAGRelease.UnZIPSpec they rest on.
	// The .exe is the GAGLibrary example (examples/GAGLibrary.Example), copied here by the build.
	public class ReleaseInfoTests : IDisposable
	{
		private static readonly string ExampleExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GAGLibrary.Example.exe");
		/// <summary>
		/// A new GUID for each instance keeps tests that run side by side, and leftovers of earlier
		/// runs, from sharing a directory.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "gag-release-" + Guid.NewGuid().ToString("N"));

		public ReleaseInfoTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// Builds the release folder "vydani" from the example executable plus text files whose
		/// content is "obsah " and the file name. File.Copy does not overwrite, so calling this
		/// twice in one test would throw.
		/// </summary>
		private string ReleaseFolder(params string[] files)
		{
			string folder = Path.Combine(_dir, "vydani");
			Directory.CreateDirectory(folder);
			File.Copy(ExampleExe, Path.Combine(folder, "GAGLibrary.Example.exe"));
			foreach (string file in files)
				File.WriteAllText(Path.Combine(folder, file), "obsah " + file);
			return folder;
		}

		private static void AssertIsTheExample(GAGReleaseInfo info)
		{
			Assert.Equal("Ukázka GAGLibrary", info.Name);
			Assert.Equal("Zaregistruje složku vydání v databázi jako vydání aplikace.", info.Description);
			Assert.Equal(new Guid("0cdda151-3c4b-4d89-b37c-34f0d2177335"), info.Guid);
			Assert.Equal(new Version(1, 0, 0, 0), info.Version);
			Assert.Equal("GAGLibrary.Example.exe", info.EnterPoint);
			// The model name is given in lower case with a trailing space, so the check is not an
			// exact string match.
			Assert.True(info.GAGDbCompatibility.IsCompatible("gag ", 1));
			GAGExtendedFunctionality functionality = Assert.Single(info.FunctionalityList);
			Assert.IsType<GAGExtendedRunFunctionality>(functionality);
			Assert.Equal(901, functionality.Id);
		}

		[Fact]
		public void ReadsAnExeAFolderAndAZip()
		{
			AssertIsTheExample(GAGReleaseInfo.LoadFromEXEFile(ExampleExe));
			string folder = ReleaseFolder("data.txt");
			AssertIsTheExample(Assert.Single(GAGReleaseInfo.LoadFromPath(folder)));

			// LoadFromZIPFile unpacks into a temp folder named after the zip, outside _dir, so the
			// name carries its own GUID.
			string zip = Path.Combine(_dir, "gag-zip-" + Guid.NewGuid().ToString("N") + ".zip");
			ZipFile.CreateFromDirectory(folder, zip);
			List<GAGReleaseInfo> fromZip = GAGReleaseInfo.LoadFromZIPFile(zip);
			string unpacked = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(zip));
			try {
				AssertIsTheExample(Assert.Single(fromZip));
				// Reading a file from the unpacked folder shows that the whole zip was extracted,
				// not only the executable.
				Assert.Equal("obsah data.txt", File.ReadAllText(Path.Combine(unpacked, "data.txt")));
				GAGRelease release = new GAGUploader().AnalyseZIP(zip);
				Assert.Equal(new Version(1, 0, 0, 0), release.Version);
				Assert.Equal("GAG", release.GAGDbCompatibility.DbModelRequired);
			} finally {
				// The unpacked folder is outside _dir, so Dispose would not remove it.
				Directory.Delete(unpacked, true);
			}
		}

		[Fact]
		public void GagInfManifestGoesBeforeTheExe()
		{
			string folder = ReleaseFolder();
			using (FileStream icon = File.Create(Path.Combine(folder, "app.ico")))
				SystemIcons.Application.Save(icon);
			// The manifest's GUID, version, name and entry point all differ from the executable's,
			// so each assertion shows which source was read.
			File.WriteAllText(Path.Combine(folder, "gag.inf"), @"{""Guid"":""5b1e6c7e-2a8f-4c55-9d5e-0b3f1a2c4d6e"",
				""Version"":""2.1.300.40"",""Name"":""Manifest"",""Description"":""Aplikace z manifestu"",""EnterPoint"":""run.cmd"",
				""ImageFile"":""app.ico"",""GAGDbCompatibility"":{""DbModelRequired"":""GAG"",""DbVersionRequired"":3},
				""GAGFunctionalityList"":[{""Id"":7,""Name"":""Běh"",""DbModel"":""GAG"",""IsRun"":true},{""Id"":8,""Name"":""Čtení"",""DbModel"":""GAG""}]}");
			// The folder still holds the example executable, yet there is one entry, so the
			// manifest replaces the executable's metadata instead of adding a second release.
			GAGReleaseInfo info = Assert.Single(new GAGReleaseInfoList(folder));
			Assert.Equal("Manifest", info.Name);
			Assert.Equal(new Version(2, 1, 300, 40), info.Version);
			Assert.Equal(3, info.GAGDbCompatibility.DbVersionRequired);
			// Loaded from the manifest's ImageFile, which is the icon written above.
			Assert.NotNull(info.Icon);
			// run functionalities of the manifest become GAGExtendedRunFunctionality
			Assert.Collection(info.FunctionalityList,
				f => { Assert.Equal(8, f.Id); Assert.IsNotType<GAGExtendedRunFunctionality>(f); },
				f => { Assert.Equal(7, f.Id); Assert.IsType<GAGExtendedRunFunctionality>(f); Assert.True(f.IsRun); });
		}

		[Fact]
		public void FolderWithoutAnExeFallsBackToCmdAndANonAssemblyGivesEmptyInfo()
		{
			// Here _dir holds only a .cmd file, so the listing falls back to it and yields an
			// entry with no metadata.
			File.WriteAllText(Path.Combine(_dir, "run.cmd"), "echo");
			GAGReleaseInfo info = Assert.Single(new GAGReleaseInfoList(_dir));
			Assert.Null(info.Name);
			Assert.Equal(Guid.Empty, info.Guid);
			// A file named .exe that holds only "MZ" is not a loadable assembly, and
			// AnalyseDirectory then returns no release even though run.cmd is present.
			File.WriteAllText(Path.Combine(_dir, "nativni.exe"), "MZ");
			Assert.Empty(new GAGUploader().AnalyseDirectory(_dir));
		}

		[Fact]
		public void UnZIPSpecReplacesTheFolderAndRefusesEntriesOutsideIt()
		{
			string zip = Path.Combine(_dir, "balik.zip");
			using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create)) {
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("sub/a.txt").Open()))
					writer.Write("A");
				archive.CreateEntry("prazdna/");
			}
			string target = Path.Combine(_dir, "cil") + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(Path.Combine(target, "balik"));
			// A stale file in the destination shows that unpacking replaces the folder instead of
			// merging into it.
			File.WriteAllText(Path.Combine(target, "balik", "stary.txt"), "starý");

			string folder = GAGRelease.UnZIPSpec(zip, target);
			Assert.Equal(Path.Combine(target, "balik"), folder);
			Assert.Equal("A", File.ReadAllText(Path.Combine(folder, "sub", "a.txt")));
			Assert.True(Directory.Exists(Path.Combine(folder, "prazdna")));
			Assert.False(File.Exists(Path.Combine(folder, "stary.txt")));

			string bad = Path.Combine(_dir, "zly.zip");
			using (ZipArchive archive = ZipFile.Open(bad, ZipArchiveMode.Create))
				archive.CreateEntry("../venku.txt");
			Assert.Throws<InvalidDataException>(() => GAGRelease.UnZIPSpec(bad, target));
			Assert.False(File.Exists(Path.Combine(target, "venku.txt")));
		}
	}
}
