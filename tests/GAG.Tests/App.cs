using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

// The tests keep their registry values (GagTempPath, the news' LastViewed and subscriptions) apart from GAG's.
[assembly: System.Reflection.AssemblyCompany("GAG.Tests")]

namespace GAG.Tests
{
	// The program's tests share GAGPersistor's one persistor and the user's settings, so they run one at a time.
	[CollectionDefinition("app", DisableParallelization = true)]
	public class AppCollection
	{
	}

	// Runs a test's body in a second AppDomain whose entry assembly is this test assembly, as GAG.exe is for
	// AGAGApplication (under the test runner there is none), and opens Form1 on AGAG as Program joins them.
	// The connection comes from the GAG_TEST_CONNECTION setting; the users and data are those of scripts/seed.sh.
	internal static class App
	{
		public static readonly string Connection = Environment.GetEnvironmentVariable("GAG_TEST_CONNECTION")
			?? "Data Source=127.0.0.1;Port=55432;Service Name=gag";

		private static AppDomain _Domain;

		static void Main()
		{
		}

		public static void Run(CrossAppDomainDelegate body)
		{
			if (_Domain == null) {
				_Domain = AppDomain.CreateDomain("app", null, AppDomain.CurrentDomain.SetupInformation);
				_Domain.ExecuteAssembly(typeof(App).Assembly.Location);
			}
			_Domain.DoCallBack(new Body { Action = body }.Invoke);
		}

		// Hands a failure back as a plain exception: the assertions' exceptions don't cross AppDomains.
		[Serializable]
		private class Body
		{
			public CrossAppDomainDelegate Action;

			public void Invoke()
			{
				try {
					Action();
				} catch (Exception e) {
					throw new Exception(e.ToString());
				}
			}
		}

		public static string TempPath => Path.Combine(Path.GetTempPath(), "gag-tests-temp");

		/// <summary>
		/// Starts as Program does, with the user's settings file removed first when fresh.
		/// </summary>
		public static Form1 Open(string user = "gag_admin", string password = null, bool fresh = true, params string[] more)
		{
			GAGApplication.GAGTempPath = TempPath;
			var args = new[] { "/uid:" + user, "/pwd:" + (password ?? user), "/con:" + Connection }.Concat(more).ToArray();
			if (fresh && File.Exists(new AGAG(new CommandLine(args)).UserAppStorage))
				File.Delete(new AGAG(new CommandLine(args)).UserAppStorage);
			var application = new AGAG(new CommandLine(args));
			var form = new Form1(application);
			form.Show();
			Pump();
			return form;
		}

		public static AGAG Application(Form1 form) => Get<AGAG>(form, "_Application");

		public static void Pump()
		{
			for (int i = 0; i < 20; i++) {
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		public static T Get<T>(object target, string field) =>
			(T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

		public static object Call(object target, string method, params object[] args) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

		/// <summary>
		/// Presses keys (xdotool's names) on the form's window through the X server, as a person does, and lets a
		/// message loop take them: Mono's DoEvents skips the key and mnemonic processing that Application.Run does.
		/// </summary>
		public static void Press(Form form, string keys)
		{
			form.Activate();
			Pump();
			using (var xdotool = System.Diagnostics.Process.Start("xdotool", "windowfocus --sync " + form.Handle + " key " + keys))
				xdotool.WaitForExit();
			var loop = new ApplicationContext();
			using (var timer = new Timer { Interval = 500 }) {
				timer.Tick += (s, e) => loop.ExitThread();
				timer.Start();
				System.Windows.Forms.Application.Run(loop);
			}
		}

		public static void Click(Form form, string button)
		{
			foreach (var strip in form.Controls.OfType<ToolStrip>())
				if (strip.Items.ContainsKey(button)) {
					strip.Items[button].PerformClick();
					Pump();
					return;
				}
			((Button)form.Controls.Find(button, true).Single()).PerformClick();
			Pump();
		}

		/// <summary>
		/// Answers the modal dialogs that the action opens, in turn, and returns their texts.
		/// </summary>
		public static List<string> Answering(Action action, params Action<Form>[] answers)
		{
			var texts = new List<string>();
			var queue = new Queue<Action<Form>>(answers);
			var seen = new HashSet<Form>();
			using (var timer = new Timer { Interval = 50 }) {
				timer.Tick += (s, e) => {
					foreach (Form dialog in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
						if (dialog.Modal && seen.Add(dialog)) {
							texts.Add(dialog.Text + ": " + string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)));
							(queue.Count > 0 ? queue.Dequeue() : (f => f.DialogResult = DialogResult.Cancel))(dialog);
						}
				};
				timer.Start();
				action();
				timer.Stop();
			}
			return texts;
		}

		public static Action<Form> Press(DialogResult result) => f => f.DialogResult = result;

		public static Action<Form> Type(string text) => f => {
			f.Controls.OfType<TextBox>().First().Text = text;
			f.DialogResult = DialogResult.OK;
		};
	}
}
