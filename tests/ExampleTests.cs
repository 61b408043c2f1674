using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ExampleTests
    {
        [Fact]
        public void ExampleIdentifiesTheBoardAndSavesItsRegisters()
        {
            // The example as built beside the tests, copied with its Config.xml pointed at the stand-in.
            string sBin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            // The path goes four levels up from the test output folder, then down into example/bin
            // using the test folder's last two names. For example, .../tests/bin/A/B maps to
            // .../example/bin/A/B.
            string sBuilt = Path.Combine(sBin, "..", "..", "..", "..", "example", "bin", Path.GetFileName(Path.GetDirectoryName(sBin)), Path.GetFileName(sBin));
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            // CSV files are not copied, so any Registers.csv and DataLog.csv found later were
            // written by this run.
            foreach (string sFile in Directory.GetFiles(sBuilt, "*.*").Where(sFile => !sFile.EndsWith(".csv")))
            {
                File.Copy(sFile, Path.Combine(sDir, Path.GetFileName(sFile)));
            }
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                string sConfig = Path.Combine(sDir, "Config.xml");
                File.WriteAllText(sConfig, File.ReadAllText(sConfig).Replace("HostPort=\"1502\"", "HostPort=\"" + standIn.Port + "\""));
                Process example = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(sDir, "Example.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                string sOutput = example.StandardOutput.ReadToEnd();
                example.WaitForExit();
                Assert.Equal(0, example.ExitCode);
                Assert.Contains("Board ID: 26007", sOutput);
                Assert.Contains("Firmware: 2.5.1.123", sOutput);
                Assert.Contains("Serial number: 2301004567", sOutput);
                Assert.Contains("40155;T1;215", File.ReadAllLines(Path.Combine(sDir, "Registers.csv")));
                Assert.Contains("40155;215", File.ReadAllLines(Path.Combine(sDir, "DataLog.csv")));
            }
            using (Process example = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(sDir, "Example.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                example.WaitForExit();
                Assert.NotEqual(0, example.ExitCode);
            }
        }
    }
}
