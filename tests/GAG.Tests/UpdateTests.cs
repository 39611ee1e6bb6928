/*
 * Drives GAG.exe's update path from outside, through real processes and their /proc command lines.
 * The theory starts the built program under mono with /Update against a renamed sleep process,
 * named by id or by name, and checks that it waits for that process, then replaces the target
 * folder's files and starts the copy. The fact runs in App's domain and registers the running
 * program with a release one revision newer. It then checks the startup question and the arguments
 * the downloaded copy is started with. Both tests find started copies through Started and kill
 * them, and remove their temporary files, in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

// AGAGApplication finds the program's own application by the entry assembly's GUID: in App's domain that is this assembly.
[assembly: Guid("e76e7101-9af8-4dbe-adff-58f4b598de82")]

namespace GAG.Tests
{
	[Collection("app")]
	public class UpdateTests
	{
		// GAG.exe's build beside this one: tests/GAG.Tests/bin/Debug -> GAG/bin/Debug
		static readonly string Build = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../GAG/bin/Debug"));

		[Theory]
		[InlineData("/ProcessId")]
		[InlineData("/ProcessName")]
		public void UpdateWaitsForTheOldProcessEmptiesItsFolderCopiesTheRunningBuildThereAndStartsIt(string by)
		{
			// A fresh root per run keeps repeated runs apart; the whole root is deleted
			// recursively at the end.
			var root = Path.Combine(Path.GetTempPath(), "gag-update-" + Guid.NewGuid().ToString("N"));
			string build = Path.Combine(root, "new"), folder = Path.Combine(root, "old"), copy = Path.Combine(folder, "GAG.exe");
			Process old = null, update = null;
			try {
				Directory.CreateDirectory(build);
				Directory.CreateDirectory(folder);
				// GetFiles does not recurse, so only the build's top-level files are copied, and
				// the later name comparison covers only those.
				foreach (var file in Directory.GetFiles(Build))
					File.Copy(file, Path.Combine(build, Path.GetFileName(file)));
				// The build holds no old.txt, so this file must stay while the old process lives
				// and be gone after the update empties the folder.
				File.WriteAllText(Path.Combine(folder, "old.txt"), "");
				// the old GAG: a waiting process under a name of its own
				var name = "gagw" + Guid.NewGuid().ToString("N").Substring(0, 8);
				// A unique copy of sleep lets /ProcessName match this one process and not any
				// other sleep that happens to run.
				File.Copy("/bin/sleep", Path.Combine(root, name));
				old = Process.Start(Path.Combine(root, name), "60");
				// The option is by joined to its value by a colon, e.g. /ProcessId:4242 or
				// /ProcessName:gagw1a2b3c4d, and /Path names the old folder.
				update = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" /Update {1}:{2} /Path:\"{3}\"",
					Path.Combine(build, "GAG.exe"), by, by == "/ProcessId" ? old.Id.ToString() : name, folder)) { UseShellExecute = false });
				// After two seconds the update must still run and old.txt must still exist, which
				// shows it waits for the old process before touching the folder.
				Thread.Sleep(2000);
				Assert.False(update.HasExited);
				Assert.True(File.Exists(Path.Combine(folder, "old.txt")));

				old.Kill();
				old.WaitForExit();
				// WaitForExit returns false after 30 s, so a hanging update fails the test instead
				// of blocking it.
				Assert.True(update.WaitForExit(30000));
				// Equal sorted name lists mean every build file arrived and old.txt was removed.
				Assert.Equal(Directory.GetFiles(build).Select(Path.GetFileName).OrderBy(it => it), Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(it => it));
				Assert.Equal(File.ReadAllBytes(Path.Combine(build, "GAG.exe")), File.ReadAllBytes(copy));
				// the copy was started: a process whose command line runs folder/GAG.exe (it opens its window; it is ended below)
				Assert.NotEmpty(Started(copy, 50));
			} finally {
				// Runs on failures too; either process may be null if starting failed, and exited
				// ones are skipped.
				foreach (var process in new[] { old, update })
					if (process != null && !process.HasExited)
						process.Kill();
				// Only one try here, since the copy may never have been started.
				foreach (var id in Started(copy, 1))
					Process.GetProcessById(id).Kill();
				Directory.Delete(root, true);
			}
		}

		/// <summary>
		/// Scans /proc for processes having exe as one whole NUL-separated argument of their
		/// cmdline. It retries up to tries times with 100 ms pauses, so 50 tries wait about five
		/// seconds, and returns an empty array when none match.
		/// </summary>
		static int[] Started(string exe, int tries)
		{
			// The sleep sits in the loop's increment, so it follows each failed try, the last one
			// included.
			for (int i = 0; i < tries; i++, Thread.Sleep(100)) {
				var ids = Directory.GetDirectories("/proc").Where(dir => {
					try {
						return File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0').Contains(exe);
					} catch (Exception) {
						return false;
					}
				}).Select(dir => int.Parse(Path.GetFileName(dir))).ToArray();
				if (ids.Length > 0)
					return ids;
			}
			return new int[0];
		}

		[Fact]
		public void ANewerReleaseOfTheProgramIsOfferedAtStartAndAnEqualOneIsNotAndYesInstallsIt()
		{
			App.Run(() => {
				var form = App.Open();
				var gag = App.Application(form);
				// the release packs GAG.exe's build, as a GAG build registered through the GAGLibrary example
				var zip = Path.Combine(Path.GetTempPath(), "gag-release-" + Guid.NewGuid().ToString("N") + ".zip");
				// The zip holds the whole build folder, so the downloaded release runs the same
				// GAG.exe.
				ZipFile.CreateFromDirectory(Build, zip);
				// Sharing gag's Guid ties the saved releases to the running program, which is what
				// GetNewRelease looks up.
				var application = new GAGApplication { Name = "GAG.Tests", EnterPoint = "GAG.exe", Guid = gag.Guid };
				application.Save();
				string copy = null;
				try {
					var version = gag.Version;
					var newer = new Version(version.Major, version.Minor, version.Build, version.Revision + 1);
					GAGRelease offered = null;
					// A release equal to the running version must not be offered; the newer one
					// must be. After the loop, offered holds the newer release.
					foreach (var release in new[] { version, newer }) {
						new GAGRelease { Application = application, Version = release, GAGDbCompatibility = new GAGDbCompatibility("GAG", 1), ZipFile = zip }.Save();
						offered = gag.GetNewRelease();
						Assert.Equal(release == newer ? newer : null, offered?.Version);
					}
					// Set before reopening the form so the finally block can kill the started copy
					// even when a later assertion fails.
					copy = Path.Combine(offered.GetVersionPath(), "GAG.exe");

					form.Close();
					var dialogs = App.Answering(() => form = App.Open(), App.Press(DialogResult.Yes));
					Assert.Equal(": Yes No", dialogs.Single()); // the question (its text is painted, not a control)
					// AGAG.Actualize: downloaded into the temporary folder, started to update this program's folder, and closed
					var started = File.ReadAllText(Path.Combine("/proc", Started(copy, 50).Single().ToString(), "cmdline")).Split('\0');
					Assert.Equal(new[] { "/UPDATE", "/ProcessId:" + Process.GetCurrentProcess().Id, "/path:" + Path.GetDirectoryName(typeof(App).Assembly.Location) },
						started.Skip(Array.IndexOf(started, copy) + 1).Take(3));
					// The disposed form shows the program closed itself after starting the update.
					Assert.True(form.IsDisposed);
					Assert.True(File.Exists(gag.UserAppStorage));
				} finally {
					if (copy != null)
						foreach (var id in Started(copy, 1))
							Process.GetProcessById(id).Kill();
					// application.Delete goes through the database, so the connection is reopened
					// if the update flow left it closed.
					if (!gag.IsConnected)
						gag.OpenConnection();
					application.Delete();
					form.Close();
					File.Delete(zip);
				}
			});
		}
	}
}
