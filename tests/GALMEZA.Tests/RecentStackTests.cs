using System;
using System.Linq;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class RecentStackTests
    {
        // RecentStack keeps its items under GAGLibrary's MyRegistry, which reads the entry assembly: the body runs
        // in a second AppDomain where this test assembly is the entry assembly.
        static void Body()
        {
            var stack = new RecentStack(3);
            foreach (var item in new[] { "a", "b", "c", "d", "b" })
                stack.Add(item);
            Assert.Equal(new[] { "b", "d", "c" }, stack.Cast<string>());
            stack.Save();

            var loaded = new RecentStack(3);
            loaded.Load();
            Assert.Equal(new[] { "b", "d", "c" }, loaded.Cast<string>());
            loaded.MaxCount = 1;
            Assert.Equal(new[] { "b" }, loaded.Cast<string>());
        }

        [Fact]
        public void KeepsTheNewestItemsFirstAndReadsThemBackFromTheRegistry()
        {
            AppDomain domain = AppDomain.CreateDomain("recent", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.ExecuteAssembly(typeof(RecentStackTests).Assembly.Location);
                domain.DoCallBack(() => {
                    try { Body(); }
                    catch (Exception e) { throw new Exception(e.ToString()); }
                });
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
