using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using Jaldeto.Cmd.Util;
using Jaldeto.Facade;
using Xunit;

namespace Jaldeto.Tests
{
    [Collection("Demo document")]
    public class JaldetoUtilTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets a directory of its own.
        /// </summary>
        private readonly string dir = TestEnv.NewTempDir();
        private readonly string doc;
        private readonly int export, failingExport;

        // The demo document with an export definition for OL1 and one for an unknown oven line, in a file of its own.
        public JaldetoUtilTests()
        {
            PlantDocument demo = DataExchangeTests.Demo();
            export = DataExchangeTests.AddExport(demo, DataExchangeTests.Simple, "OL1", Path.Combine(dir, "calc.csv")).ExportDefId;
            // OL9 is not an oven line of the demo document, so exporting this definition must
            // fail.
            failingExport = DataExchangeTests.AddExport(demo, DataExchangeTests.Simple, "OL9", Path.Combine(dir, "none.csv")).ExportDefId;
            doc = Path.Combine(dir, "plant.dat");
            // The document is written as gzip-compressed XML.
            using (var stream = new GZipOutputStream(File.Create(doc)))
                demo.WriteXml(stream);
        }

        // JaldetoUtil's commands started as the program starts them, behind the licence check (tests/JaldetoUtilHost,
        // built into a folder of its own).
        private int Run(string args, out string output)
        {
            // The host is built outside the bin folder, one level up under tests.
            string host = TestEnv.Bin(Path.Combine("..", "tests", "JaldetoUtilHost", "bin", "JaldetoUtilHost.exe"));
            // The document file always comes first, quoted, before the command arguments.
            return Start(host, "\"" + doc + "\" " + args, out output);
        }

        private static int Start(string program, string args, out string output)
        {
            var psi = new ProcessStartInfo("mono", "\"" + program + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                // Output is read to the end before waiting. Waiting first could leave the child
                // blocked on a full pipe.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void HelpListsAllCommandsOrTheNamedOnes()
        {
            // Without arguments the program prints help listing every command.
            Assert.Equal(0, Start(TestEnv.Bin("JaldetoUtil.exe"), "", out string output));
            Assert.Contains("/CMD:BatchImport", output);
            Assert.Contains("/CMD:ListPlants", output);

            // With a command named after /?, help lists only that command.
            Assert.Equal(0, Start(TestEnv.Bin("JaldetoUtil.exe"), "/? /CMD:ListPlants", out output));
            Assert.Contains("/CMD:ListPlants", output);
            Assert.DoesNotContain("/CMD:BatchImport", output);
        }

        [Fact]
        public void ListCommandsListPlantsAndDefinitions()
        {
            Assert.Equal(0, Run("/CMD:ListPlants /CMD:ListImportDefs /CMD:ListExportDefs", out string output));
            // The plant key is printed as a lowercase Guid, then a tab, then the name.
            Assert.Contains("8b4d2a61-7c3e-4f59-a1d0-6e2b9c5f3a17\tDemo plant", output);
            Assert.Contains("Import of control system data from CSV file", output);
            Assert.Contains("Export to OL9", output);
        }

        [Fact]
        public void ImportAddsTheRecordsAndAMissingFileIsReportedAsSuch()
        {
            Assert.Equal(0, Run("/CMD:Import /AutoCommit:Yes /FileName:" + DataExchangeTests.MakeCsv(dir), out string output));
            // The CSV from MakeCsv gives 26 records.
            Assert.Contains("ops.csv: Adding 26 records to database... OK!", output);

            // A file that cannot be read ends with InvalidImportFileName.
            Assert.Equal((int)ExitCodes.InvalidImportFileName, Run("/CMD:Import /FileName:" + Path.Combine(dir, "missing{1}.csv"), out output));
            Assert.Contains("Can't read the import file!", output);
        }

        [Fact]
        public void BatchImportMovesImportedFilesToBackupAndTakesLongerLinesWhole()
        {
            string import = Directory.CreateDirectory(Path.Combine(dir, "in")).FullName;
            DataExchangeTests.MakeCsv(import, "a.csv");
            File.WriteAllLines(Path.Combine(import, "b.csv"), new[] { "2024-03-07 00:10;1", "2024-03-07 00:20;1;2" }); // longer than its first line

            // Imported files go to bak and failed ones to err; both are created under dir.
            Assert.Equal(0, Run("/CMD:BatchImport /ImportDir:" + import + " /BackupDir:" + dir + "/bak /ErrorDir:" + dir + "/err", out string output));
            Assert.True(File.Exists(Path.Combine(dir, "bak", "a.csv")));
            // One value from the first line and two from the longer second line give 3 records.
            Assert.Contains("b.csv: Adding 3 records to database... OK!", output);
            Assert.True(File.Exists(Path.Combine(dir, "bak", "b.csv")));
            // Every file is moved out of the import folder, none is left behind.
            Assert.Empty(Directory.GetFiles(import));
        }

        [Fact]
        public void CalcExportWritesTheFileAndAFailedExportEndsWithExportFailed()
        {
            Assert.Equal(0, Run("/CMD:CalcExport /ExportDefId:" + export, out string output));
            Assert.True(File.Exists(Path.Combine(dir, "calc.csv")));

            Assert.Equal((int)ExitCodes.ExportFailed, Run("/CMD:CalcExport /ExportDefId:" + failingExport, out output));
            // The failure message is printed before the process ends with ExportFailed.
            Assert.Contains("The plant document doesn’t contain an oven line with the key 'OL9'!", output);
        }
    }
}
