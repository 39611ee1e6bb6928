/*
 * Starts the program in one of two ways. Given /Update with /Path and either /ProcessId or
 * /ProcessName, it waits for that process to end and empties the target folder. It then copies in
 * every file from the running executable's folder, starts the copied executable and exits without
 * showing a window. Otherwise it opens Form1 over an AGAG built from the command line.
 */
using GALMEZA.GAG.GAGLibrary;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GAG;

namespace GAG
{
    static class Program
    {
        /// <summary>
        /// Hlavní bod vstupu aplikace.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            CommandLine pCommandLine = new CommandLine(args);

            // When both /ProcessId and /ProcessName are given, this branch runs and the name is
            // ignored.
            if (pCommandLine.IsExistSwitch("/Update") && pCommandLine.IsExistParameter("/ProcessId") && pCommandLine.IsExistParameter("/Path"))
            {
                DialogResult vDialogResult = DialogResult.Retry;

                // Each failure shows its message with Retry and Cancel. Retry repeats the whole
                // wait, delete and copy, and Cancel ends the program. A non-numeric /ProcessId
                // fails in Convert.ToInt32 and is reported the same way.
                while (vDialogResult == DialogResult.Retry)
                {
                    try
                    {
                        CopyNewVersion(Convert.ToInt32(pCommandLine.ParameterValue("/ProcessId")), pCommandLine.ParameterValue("/Path"));
                        vDialogResult = DialogResult.Cancel;
                    }
                    catch (Exception ex)
                    {
                        vDialogResult = MessageBox.Show(ex.Message, "UPDATE", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    }
                }

                return;
            }

            if (pCommandLine.IsExistSwitch("/Update") && pCommandLine.IsExistParameter("/ProcessName") && pCommandLine.IsExistParameter("/Path"))
            {
                DialogResult vDialogResult = DialogResult.Retry;

                while (vDialogResult == DialogResult.Retry)
                {
                    try
                    {
                        CopyNewVersion(pCommandLine.ParameterValue("/ProcessName"), pCommandLine.ParameterValue("/Path"));
                        vDialogResult = DialogResult.Cancel;
                    }
                    catch (Exception ex)
                    {
                        vDialogResult = MessageBox.Show(ex.Message, "UPDATE", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    }
                }

                return;
            }


            Application.EnableVisualStyles();
            // Both setup calls have to come before the first form is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(new AGAG(pCommandLine)));
        }

        private static void CopyNewVersion(string processName, string targetPath)
        {
            Process[] processes = Process.GetProcessesByName(processName);

            // The first process with that name is used. With none, -1 is passed, for which
            // GetProcessById finds no process and the wait is skipped.
            if (processes.Length > 0)
                CopyNewVersion(processes[0].Id, targetPath);
            else
                CopyNewVersion(-1, targetPath);
        }

        private static void CopyNewVersion(int processId, string targetPath)
        {
            // Trailing slashes, spaces and quotes are stripped before the path is made absolute,
            // so C:\App\" becomes C:\App.
            targetPath = Path.GetFullPath(targetPath.TrimEnd('\\', '/', ' ', '"'));

            try
            {
                // An id with no running process throws ArgumentException, which the catch below
                // absorbs so the copy goes ahead.
                Process process = Process.GetProcessById(processId);
                // pod Mono WaitForExit() bez limitu na proces, ktery tento proces nespustil, neceka
                while (!process.WaitForExit(1000))
                { }
            }
            catch (ArgumentException)
            { }

            Thread.Sleep(333);

            // Only files directly in the target folder are deleted, and subfolders stay. A failure
            // aborts the update, and its message is prefixed to show it came from deleting.
            foreach (string file in Directory.GetFiles(targetPath))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    throw new Exception("Mazání souboru. " + ex.Message);
                }
            }

            // Every top-level file beside the running executable is copied, overwriting files with
            // the same name.
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)))
            {
                string vTargetFile = Path.Combine(targetPath, Path.GetFileName(file));

                try
                {
                    File.Copy(file, vTargetFile, true);
                }
                catch (Exception ex)
                {
                    throw new Exception("Kopírování souboru. " + ex.Message);
                }
            }

            // Starts the copy that has this executable's file name inside the target folder.
            Process.Start(Path.Combine(targetPath, Path.GetFileName(Assembly.GetEntryAssembly().Location)));
        }
    }
}
