/*
 * Tests how CCommandLine splits arguments into switches and colon-separated parameters, and how it
 * handles case, duplicates, defaults and unknown keys.
 */
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class CCommandLineTests
    {
        [Fact]
        public void SplitsSwitchesAndParameters()
        {
            // Only the first colon separates key from value, so the drive colon and the later
            // "x:y" stay in the path.
            CCommandLine commandLine = new CCommandLine(new[] { "/Update", "/ProcessId:42", @"/Path:C:\GAG\x:y" });

            Assert.True(commandLine.IsExistSwitch("/UPDATE"));
            // The int overload parses the value, while "/f:x" below shows that a non-numeric value
            // falls back to the default.
            Assert.Equal(42, commandLine.ParameterValue("/processid", 0));
            Assert.Equal(@"C:\GAG\x:y", commandLine.ParameterValue("/Path"));
            Assert.Equal(3, commandLine.Count);
            // ToString joins the original arguments with spaces.
            Assert.Equal(@"/Update /ProcessId:42 /Path:C:\GAG\x:y", commandLine.ToString());
        }

        [Fact]
        public void DefaultsDuplicatesCaseAndExtraKeys()
        {
            // With true, "/uid" and "/UID" are two separate keys and "/Uid" matches neither.
            CCommandLine commandLine = new CCommandLine(new[] { "/uid:ana", "/UID:bob", "/f:x", "/monitor", "/Z" }, true);

            Assert.Equal("ana", commandLine.ParameterValue("/uid", "?"));
            Assert.Equal("bob", commandLine.ParameterValue("/UID", "?"));
            Assert.Equal("?", commandLine.ParameterValue("/Uid", "?"));
            Assert.Equal(7, commandLine.ParameterValue("/f", 7));
            Assert.Equal(new[] { "/Z" }, commandLine.ExtraSwitches(new[] { "/monitor" }));
            Assert.Empty(commandLine.ExtraParameters(new[] { "/uid", "/UID", "/f" }));

            // Matching ignores case by default, so the two keys become one parameter and the first
            // value wins.
            CCommandLine insensitive = new CCommandLine(new[] { "/uid:ana", "/UID:bob" });
            Assert.Equal(1, insensitive.CountParameters);
            Assert.Equal("ana", insensitive.ParameterValue("/Uid"));
            // Unknown switches come back in upper case.
            Assert.Equal(new[] { "/X" }, new CCommandLine(new[] { "/x" }).ExtraSwitches(new string[0]));
        }
    }
}
