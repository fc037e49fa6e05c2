/*
 * Starts MyIPY.exe under mono in the test output folder, reads its first two output lines, kills
 * the process and checks that the lines show the script service's result and the function's
 * result.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class MyIPYTests
    {
        [Fact]
        public void RunsTheScriptServiceAndFunction()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var psi = new ProcessStartInfo("mono", "MyIPY.exe")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
            };
            using (var p = Process.Start(psi))
            {
                string first = p.StandardOutput.ReadLine();
                string second = p.StandardOutput.ReadLine();
                p.Kill();
                Assert.Equal("GetData: 11", first);
                Assert.Equal("MyFunction: fff", second);
            }
        }
    }
}
