/*
 * Runs the built program as two Mono processes from one temporary copy of the test output folder,
 * so both use the same working files and fiscal memory. The first copy must log its start; the
 * second must log an error about the other running copy and exit within ten seconds, and the first
 * must still be running. Start launches a copy, Log reads the log files of one level, and WaitFor
 * polls a condition until it holds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ProgramStartsInDefaultModeAndASecondCopyWithTheSameFiscalMemoryExits()
        {
            // The folder name uses a fresh Guid in "N" format, so parallel or repeated runs never
            // share a folder.
            var folder = Path.Combine(Path.GetTempPath(), "nfd-exe-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only the top-level files of the output folder are copied; its subfolders are not.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            // second stays null until it is started, so the finally block can tell whether it
            // exists.
            Process first = Start(folder), second = null;
            try
            {
                WaitFor(() => Log(folder, "info").Contains("(STARTED)"));
                Assert.Contains("Приложение NeoFiscalDriver 3.0.0.0 запущено", Log(folder, "info"));

                second = Start(folder);
                Assert.True(second.WaitForExit(10000), "Вторая копия не завершилась");
                Assert.Contains("уже запущена другая копия приложения с неинициализированной ККМ", Log(folder, "error"));
                Assert.False(first.HasExited);
            }
            finally
            {
                // Either process may be null or already gone when an assertion fails early. Kill
                // is applied only to processes still running, and WaitForExit lets them release
                // their files before the recursive delete.
                foreach (var process in new[] { first, second }.Where(x => x != null && !x.HasExited))
                {
                    process.Kill();
                    process.WaitForExit();
                }
                Directory.Delete(folder, true);
            }
        }

        private static Process Start(string folder)
        {
            // UseShellExecute must be false for the environment variables set below to reach the
            // child process.
            var start = new ProcessStartInfo("mono", "NeoFiscalDriver.exe") { WorkingDirectory = folder, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The copies' lock files go to this folder, away from other runs on the machine.
            start.EnvironmentVariables["TMPDIR"] = folder;
            return Process.Start(start);
        }

        private static string Log(string folder, string level)
        {
            var logs = Path.Combine(folder, "Logs");
            if (!Directory.Exists(logs))
                return string.Empty;
            // A missing Logs folder yields an empty string. Otherwise all files ending in
            // "-level.log" are joined, and their order does not matter to Contains.
            return string.Concat(Directory.GetFiles(logs, "*-" + level + ".log").Select(path =>
            {
                // FileShare.ReadWrite lets a log be opened while the running program still holds
                // it for writing.
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            }));
        }

        private static void WaitFor(Func<bool> condition)
        {
            var stopwatch = Stopwatch.StartNew();
            // The condition is tried before any sleep and then every 100 ms; after 30 seconds a
            // TimeoutException ends the wait.
            while (!condition())
            {
                if (stopwatch.ElapsedMilliseconds > 30000)
                    throw new TimeoutException("Программа не запустилась за 30 с");
                Thread.Sleep(100);
            }
        }
    }
}
