/*
 * Runs the console program as a child process under mono in a fresh temporary folder seeded with
 * two JSON files and feeds it blank lines. It then checks the printed output, the exit code, the
 * files left behind and the pending count of a Redis stream group. A second test checks that the
 * reader pool reads the bytes of the latest array it is given.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class ConsoleApplication1Tests
    {
        [Fact]
        public void MainRunsToItsLastLineAndRenames1To2()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ca1-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "1.txt"), "{\"next\":1}");
            File.WriteAllText(Path.Combine(dir, "2.txt"), "{}");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConsoleApplication1.exe");
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
            };
            using (var p = Process.Start(psi))
            {
                // Three newlines are what the program gets on standard input; closing the stream
                // afterwards turns any further read into end of input instead of a hang.
                p.StandardInput.Write("\n\n\n");
                p.StandardInput.Close();
                // Output is drained before WaitForExit, so a full pipe buffer cannot block the
                // child while the test waits on it.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
                Assert.Contains("28\nFalse\nFalse\nTrue\nTrue\nTrue\nFalse\nFalse\nFalse\n*****************\n", output);
                Assert.EndsWith("-9223372036854775802\n", output);
            }
            Assert.False(File.Exists(Path.Combine(dir, "1.txt")));
            // 1.txt is gone and 2.txt now holds its content, so the rename replaced the existing
            // target.
            Assert.Equal("{\"next\":1}", File.ReadAllText(Path.Combine(dir, "2.txt")));
            Assert.Equal(0, Common.CSRedisCacheHelper.redis.XPending("key_Issues457", "group_Issues457").count);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StreamReaderPoolReadsTheArrayItIsGiven()
        {
            ConsoleApplication1.StreamReaderPool.GetReader(new byte[] { 1, 2 });
            // The first reader is dropped; reading 3 shows the pool's reader now reads the array
            // from the second call, not {1, 2}.
            Assert.Equal(3, ConsoleApplication1.StreamReaderPool.GetReader(new byte[] { 3, 4 }).ReadByte());
        }
    }
}
