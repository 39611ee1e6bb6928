/*
 * Reads assembly metadata through MyAssembly, both inside a second AppDomain in which this test
 * assembly is the entry assembly and from embedded resources. The attributes below set the title,
 * company and version that the test expects. They also turn off parallel runs for the whole
 * assembly, which the console and clipboard tests rely on as well.
 */
using System;
using System.IO;
using System.Reflection;
using GALMEZA.Library;
using Xunit;

[assembly: AssemblyTitle("Zkouška GALMEZA")]
[assembly: AssemblyCompany("Zkušebna")]
[assembly: AssemblyVersion("1.2.100.3600")]
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GALMEZA.Tests
{
    public class MyAssemblyTests
    {
        // Entry point of this test assembly: run in a second AppDomain, it is that domain's entry
        // assembly, as a program is for MyAssembly.
        static void Main()
        {
            // This runs in the other domain, so the results are joined with "|" and handed back
            // through domain data. Only the part of the help path after the assembly path is kept,
            // so the value does not depend on where the tests run.
            AppDomain.CurrentDomain.SetData("result", string.Join("|",
                MyAssembly.GetAssemblyName(), MyAssembly.GetAssemblyTitle(), MyAssembly.GetAssemblyCompany(),
                MyAssembly.GetAssemblyVersion(), MyAssembly.GetAssemblyVersionDate().ToString("s"),
                MyAssembly.GetHelpNameSpace("napoveda").Substring(MyAssembly.GetAssemblyPath().Length)));
        }

        [Fact]
        public void ReadsTheEntryAssembly()
        {
            AppDomain domain = AppDomain.CreateDomain("entry", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.ExecuteAssembly(typeof(MyAssemblyTests).Assembly.Location);
                // The help file is the assembly name with ".chm", in a "help" folder next to the
                // assembly. The "napoveda" argument does not appear in the path.
                string help = Path.DirectorySeparatorChar + Path.Combine("help", "GALMEZA.Tests.chm");
                // Version 1.2.100.3600 reads as 100 days after 1 January 2000, which is 10 April,
                // and 3600 × 2 = 7200 seconds, which is 02:00.
                Assert.Equal("GALMEZA.Tests|Zkouška GALMEZA|Zkušebna|1.2.100.3600|2000-04-10T02:00:00|" + help,
                    domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void FindsResourcesByTheEndOfTheirName()
        {
            Assembly assembly = typeof(MyAssemblyTests).Assembly;
            // The resource is found by the end of its name alone, without a namespace prefix, and
            // missing names give null.
            Assert.Equal("Poznámka z prostředků.", MyAssembly.GetString(assembly, "NOTE.txt"));
            Assert.Null(MyAssembly.GetString(assembly, "chybi.txt"));
            Assert.Null(MyAssembly.GetAssemblyImage(assembly, "chybi.gif"));
            // An 8-byte pointer means a 64-bit process.
            Assert.Equal(IntPtr.Size == 8 ? MyAssembly.ProcessPlatform.CLR64Bit : MyAssembly.ProcessPlatform.CLR32Bit,
                MyAssembly.GetCurrentProcessPlatform());
        }
    }
}
