/*
 * Sends SCPI commands through the harness and checks the answers they print, the parameters they
 * set and the files they write, in each case in a freshly started program. Short and long header
 * forms are mixed on purpose, so both spellings of a header are exercised.
 */
using System;
using System.IO;
using Agilent.SA.ADemod;
using Agilent.SA.Measurements.ADemod;
using Keysight.SA.Data;
using Xunit;

namespace ADemod.Tests
{
    public class RemoteTests
    {
        /// <summary>
        /// Splits on newlines and drops empty entries, so commands that print nothing add no
        /// element and each query answer becomes one element.
        /// </summary>
        private static string[] Lines(string output) { return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries); }

        [Fact]
        public void DiagnosticAndServiceSettingsAreSetAndQueried()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                string output = program.Scpi(":DIAGnostic:SIM ON", ":DIAG:SIM?", "DIAG:SIM:DATA 3", "DIAG:SIM:DATA?",
                    "DIAG:SIM:DATA:GDEL 0.002", ":DIAGnostic:SIM:DATA:GDELay?", ":DIAG:BEB ON", ":DIAG:BEB?", ":DIAG:ADSP 1", ":DIAG:ADSP?",
                    ":SERV:ADEM:DIS:ARBS ON", ":SERVice:PRODuction:ADEMod:DISable:ARBSample?");
                // Only the six queries answer, in order: SIM, DATA, GDEL, BEB, ADSP and ARBS.
                Assert.Equal(new[] { "1", "3", "0.002", "1", "1", "1" }, Lines(output));
            }
        }

        [Fact]
        public void AtraSetsTheExportTraceType()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                // The value is set with DEMODAVG, but the query answers with the name DemodAvg.
                Assert.Equal("DemodAvg", program.Scpi(":DIAGnostic:ATRA DEMODAVG", ":DIAG:ATRA?").Trim());
                Assert.Equal(MarkerTrace.DemodAvg, program.Parameter<IEnumParameter>("ExportTraceType").Value);
            }
        }

        [Fact]
        public void AutoscaleRunsTheCurrentMeasurements()
        {
            using (RunningProgram program = new RunningProgram("PM"))
                Assert.Equal("PM: autoscaled", program.Scpi("AUT").Trim());
        }

        [Fact]
        public void StoreTraceDataWritesTheTraceInTheTraceFolder()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                string file = Path.Combine(RunningProgram.Data, "trace", "demod.csv");
                // An earlier file is removed so the check sees a fresh write. File.Delete does
                // nothing if the file is absent.
                File.Delete(file);
                Assert.Equal("Saved " + file, program.Scpi(":MMEMory:STORe:TRACe:DATA TRACE3,\"demod.csv\"").Trim());
                // With no loaded points, the file holds only the header line naming trace 3.
                Assert.Equal(new[] { "Trace,3" }, File.ReadAllLines(file));
            }
        }

        [Fact]
        public void StoreTraceDataKeepsAnAbsoluteNameAndWritesTheLoadedPoints()
        {
            // GetTempFileName creates empty files and returns absolute paths, so the store must
            // keep the absolute name as given.
            string input = Path.GetTempFileName(), output = Path.GetTempFileName();
            File.WriteAllLines(input, new[] { "1e6,-20", "2e6,-30.5" });
            using (RunningProgram program = new RunningProgram("FM"))
            {
                program.Scpi(":MMEM:LOAD:TRAC TRACE2,\"" + input + "\"", ":MMEM:STOR:TRAC:DATA TRACE2,\"" + output + "\"");
                // The loaded points are written back as plain numbers: 1e6 comes out as 1000000.
                Assert.Equal(new[] { "Trace,2", "1000000,-20", "2000000,-30.5" }, File.ReadAllLines(output));
            }
        }

        [Fact]
        public void LoadTraceStaysRegisteredButHidden()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                Assert.False(program.Form.Scpi.Tree.FindNode("MMEMory:LOAD:TRACe").CustomerVisible);
                // The hidden node still runs, and a file that is not there gives error -256.
                Assert.StartsWith("-256,", program.Scpi(":MMEM:LOAD:TRAC TRACE1,\"missing.csv\""));
            }
        }

        [Fact]
        public void LoadLimitIsUndefinedWithoutTheAfpOption()
        {
            // Without the option this header is not defined, so the command prints -113.
            using (RunningProgram program = new RunningProgram("FM"))
                Assert.Equal("-113,\"Undefined header\"", program.Scpi(":MMEMory:LOAD:LIMit ONE,\"limit.csv\"").Trim());
        }

        [Fact]
        public void ImportLimitReadsTheLimitsFolderInFmAndConflictsElsewhere()
        {
            Directory.CreateDirectory(Path.Combine(RunningProgram.Data, "limits"));
            File.WriteAllLines(Path.Combine(RunningProgram.Data, "limits", "fmlimit.csv"), new[] { "1e3,1", "2e3,2", "3e3,3" });
            using (RunningProgram program = new RunningProgram("FM"))
            {
                // In FM all three points are read. In AM the same call prints a -221 conflict and
                // reads nothing.
                program.App.ImportLimit(WhichLimit.Three, "fmlimit.csv");
                Assert.StartsWith("Read 3 points into Limit 3 ", program.Output);
            }
            using (RunningProgram program = new RunningProgram("AM"))
            {
                program.App.ImportLimit(WhichLimit.Three, "fmlimit.csv");
                Assert.StartsWith("-221,", program.Output);
                Assert.DoesNotContain("Read", program.Output);
            }
        }

        [Fact]
        public void SharedSettingsAnswerToTheirScpiHeaders()
        {
            // The attenuation set with the short form is read back through the long form, and the
            // gain query answers 0.
            using (RunningProgram program = new RunningProgram("FM"))
                Assert.Equal(new[] { "20", "0" }, Lines(program.Scpi(":POW:ATT 20", ":SENSe:POWer:RF:ATTenuation?", ":POW:GAIN?")));
        }

        [Fact]
        public void MissingElectricalAttenuatorRefusesItsState()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                // The state reads 0, setting it on is refused with -221 and the conflict message,
                // and it still reads 0 afterwards.
                string output = program.Scpi(":POW:EATT:STAT?", ":POW:EATT:STAT ON", ":POW:EATT:STAT?");
                Assert.Equal(new[] { "0", "-221,\"Settings conflict; not applicable to the current setup\"", "0" }, Lines(output));
            }
        }

        [Theory]
        [InlineData("*RST")]
        [InlineData(":SYSTem:PRESet")]
        public void PresetRestoresDefaultsAndKeepsFmStereoRemoved(string preset)
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                // Three settings are changed before the preset and then expected back at their
                // defaults: SIM 0, ATRA RfSpectrum, ATT 10, EATT state 0. The theory runs this
                // once with *RST and once with :SYSTem:PRESet.
                string output = program.Scpi(":DIAG:SIM ON", ":DIAG:ATRA DEMODMAX", ":POW:ATT 20", preset, ":DIAG:SIM?", ":DIAG:ATRA?", ":POW:ATT?", ":POW:EATT:STAT?");
                Assert.Equal(new[] { "0", "RfSpectrum", "10", "0" }, Lines(output));
                Assert.Null(program.App.GetMeasurement("FMSTereo"));
            }
        }
    }
}
