/*
 * Tests GAGLibrary's command-line parser, its DES and SHA-1 helpers, and the date-based version
 * scheme. It also reads assembly and registry information inside a second AppDomain, in which this
 * test assembly is the entry assembly. The company and configuration attributes below are what
 * MyAssembly reports and what the MyRegistry key is built from.
 */
using System;
using System.Reflection;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

[assembly: AssemblyCompany("Zkušebna GAG")]
[assembly: AssemblyConfiguration("Zkouška")]

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// CommandLine, SimpleCrypto, MyAssembly, MyRegistry, VersionExt.
	public class ToolsTests
	{
		[Fact]
		public void CommandLineReadsParametersAndSwitches()
		{
			// The value is everything after the first colon, so "Data Source=db:1521" stays whole.
			// "/f" has no colon, so it is only a switch, which is why IsExistParameter("/f") is
			// false.
			CommandLine commandLine = new CommandLine(new[] { "/uid:jan", "/con:Data Source=db:1521", "/f", "/UCF:12" });
			Assert.Equal("jan", commandLine.ParameterValue("/UID"));
			Assert.Equal("Data Source=db:1521", commandLine.ParameterValue("/con"));
			Assert.Equal("12", commandLine.ParameterValue("/ucf"));
			Assert.True(commandLine.IsExistSwitch("/F"));
			Assert.False(commandLine.IsExistParameter("/f"));
			Assert.Null(commandLine.ParameterValue("/pwd"));
			Assert.Equal("x", commandLine.ParameterValue("/pwd", "x"));
			// Count and the indexer cover every raw argument in its given order, switches
			// included.
			Assert.Equal(4, commandLine.Count);
			Assert.Equal("/f", commandLine[2]);
		}

		[Fact]
		public void CommandLineKeepsTheFirstOfRepeatedKeysAndNamesUnknownOnes()
		{
			CommandLine commandLine = new CommandLine(new[] { "/a:1", "/A:2", "/s", "/x:3", "/y" });
			// Matching ignores case by default, so "/A:2" repeats "/a" and the first value is
			// kept.
			Assert.Equal("1", commandLine.ParameterValue("/a"));
			// Keys that are not in the known list come back in upper case.
			Assert.Equal(new[] { "/X" }, commandLine.ExtraParameters(new[] { "/a" }));
			Assert.Equal(new[] { "/Y" }, commandLine.ExtraSwitches(new[] { "/S" }));
			// With true as the second argument, keys are matched with case.
			CommandLine caseSensitive = new CommandLine(new[] { "/a:1" }, true);
			Assert.False(caseSensitive.IsExistParameter("/A"));
			Assert.Equal("1", caseSensitive.ParameterValue("/a"));
		}

		[Fact]
		public void SimpleCryptoEncryptsByKeyAndHashes()
		{
			string crypted = SimpleCrypto.String2Des("GAG", "Heslo žluťoučké");
			Assert.NotEqual("Heslo žluťoučké", crypted);
			Assert.Equal("Heslo žluťoučké", SimpleCrypto.Des2String("GAG", crypted));
			Assert.NotEqual("Heslo žluťoučké", SimpleCrypto.Des2String("jiný klíč", crypted));
			// Text that is not base64 gives an empty string, not an exception.
			Assert.Equal(string.Empty, SimpleCrypto.Des2String("GAG", "není base64!"));
			Assert.Equal("S33ys58zNQcK02xQ6SM1juEzFxg=", SimpleCrypto.String2SHA1("Heslo"));
			// two hex digits a byte (the hash holds the bytes 07 and 0A)
			Assert.Equal("4B7DF2B39F3335070AD36C50E923358EE1331718", SimpleCrypto.String2SHA1HEX("Heslo"));
		}

		[Fact]
		public void VersionExtTurnsDatesIntoVersionsAndBack()
		{
			// Build 8903 counts the days from 1 January 2000: 8766 days to 2024 plus 137 into the
			// year. Revision 24761 is the 49523 seconds since midnight, halved and rounded down.
			Version version = new DateTime(2024, 5, 17, 13, 45, 23).Version(2, 3);
			Assert.Equal(new Version(2, 3, 8903, 24761), version);
			// Halving drops the odd second: 24761 × 2 = 49522 s reads back as 13:45:22.
			Assert.Equal(new DateTime(2024, 5, 17, 13, 45, 22), version.VersionDate());
			Assert.Equal(new DateTime(2000, 1, 1), new Version(1, 0, 0, 0).VersionDate());
		}

		// Entry point of this test assembly: executed in a second AppDomain, it is that domain's entry
		// assembly, as a program is for MyAssembly and MyRegistry.
		static void Main()
		{
		}

		static void ReadEntryAssembly()
		{
			// This runs inside the second domain, so the value lands under the key derived from
			// this assembly. It is deleted at the end, so the user's registry keeps nothing.
			MyRegistry.SetValue("ZkouskaGAG", "hodnota");
			AppDomain.CurrentDomain.SetData("result", string.Join("|", MyAssembly.GetAssemblyName(),
				MyAssembly.GetAssemblyCompany(), MyAssembly.GetAssemblyConfiguration(), MyAssembly.GetAssemblyVersion("{0}-{1}"),
				MyRegistry.GetValue("ZkouskaGAG", "?"), MyRegistry.GetValue("ChybiGAG", "výchozí"),
				MyRegistry.UserAppDataRegistry.Name));
			MyRegistry.UserAppDataRegistry.DeleteValue("ZkouskaGAG");
		}

		[Fact]
		public void MyAssemblyAndMyRegistryFollowTheEntryAssembly()
		{
			AppDomain domain = AppDomain.CreateDomain("entry", null, AppDomain.CurrentDomain.SetupInformation);
			try {
				// Running Main makes this assembly the domain's entry assembly. DoCallBack then
				// runs a static method there, and the joined result comes back through domain
				// data.
				domain.ExecuteAssembly(typeof(ToolsTests).Assembly.Location);
				domain.DoCallBack(ReadEntryAssembly);
				// No AssemblyVersion is set, so "{0}-{1}" gives "0-0" and the key ends in the
				// major and minor version followed by "x.x". Case is ignored in the comparison.
				Assert.Equal(@"GAGLibrary.Tests|Zkušebna GAG|Zkouška|0-0|hodnota|výchozí|HKEY_CURRENT_USER\Software\Zkušebna GAG\Zkouška\0.0.x.x",
					(string)domain.GetData("result"), ignoreCase: true);
			} finally {
				AppDomain.Unload(domain);
			}
			// without an entry assembly (as here, under the test runner) the title is empty
			// and the version is that of GAGLibrary
			Assert.Equal(string.Empty, MyAssembly.GetAssemblyTitle());
			Assert.Equal(typeof(MyAssembly).Assembly.GetName().Version.ToString(), MyAssembly.GetAssemblyVersion());
		}
	}
}
