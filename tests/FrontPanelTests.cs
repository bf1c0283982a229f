/*
 * Each test starts its own RunningProgram in FM, drives it through front-panel buttons and
 * softkeys, and checks which panel the soft-panel column shows, which key labels it offers, what
 * the program printed or which data-dictionary parameter changed. The harness pumps the message
 * loop after every press, so each assertion sees the panel as it stands after that press. The save
 * and import tests write or read files under RunningProgram.Data. They therefore need the
 * Documents folder to be writable.
 */
using System;
using System.IO;
using System.Linq;
using Agilent.SA.ADemod;
using Agilent.SA.AppCommon;
using Agilent.SA.Measurements.ADemod;
using Keysight.SA.Data;
using Xunit;

namespace ADemod.Tests
{
    public class FrontPanelTests
    {
        /// <summary>
        /// Gives the text of every visible key on the current panel in panel order, so the array
        /// assertions below also check the order of the keys.
        /// </summary>
        private static string[] Labels(RunningProgram program) { return program.Keys().Select(k => k.Text).ToArray(); }

        [Fact]
        public void SaveExportsTheChosenTraceAsCitiAndMeasResultsAsTraceData()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                program.PressFrontPanel("Save");
                // The Save panel instance is kept so the later Assert.Same can prove that choosing
                // a trace returns to this same panel, not to a new one.
                ADemodExportDataPanel panel = Assert.IsType<ADemodExportDataPanel>(program.Column.Current);
                Assert.DoesNotContain("Amp Cor", Labels(program));
                program.Press("Trace");
                Assert.IsType<ADemodExportTracePanelInfo>(program.Column.Current);
                // The six trace choices must appear in exactly this order.
                Assert.Equal(new[] { "RF Spectrum", "Demod", "Demod Avg", "Demod Max", "Demod Min", "AF Spectrum" }, Labels(program));
                program.Press("Demod Avg");
                Assert.Same(panel, program.Column.Current);
                // After the choice, the Trace key shows the chosen trace on a second line. This is
                // why the harness also finds a key by its first line.
                Assert.Equal("Trace\nDemod Avg", program.Key("Trace").Text);
                program.Press("Save As...");
                // Only the printed path is checked. The CITI export of the chosen trace lands in
                // the citi folder as Citi3.csv.
                Assert.Contains("Saved " + Path.Combine(RunningProgram.Data, "citi", "Citi3.csv"), program.Output);

                // Save is pressed again to start a second export. Meas Results then writes to
                // tracedata/TraceData0.csv instead.
                program.PressFrontPanel("Save");
                program.Press("Meas Results");
                program.Press("Save As...");
                Assert.Contains("Saved " + Path.Combine(RunningProgram.Data, "tracedata", "TraceData0.csv"), program.Output);
            }
        }

        [Fact]
        public void RecallOffersStateOnlyAndStateOpensTheRecallStatePanel()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                program.PressFrontPanel("Recall");
                Assert.IsType<ADemodImportPanelInfo>(program.Column.Current);
                // Recall offers a single State key and nothing else.
                Assert.Equal(new[] { "State" }, Labels(program));
                program.Press("State");
                Assert.IsType<RecallStatePanelInfo>(program.Column.Current);
            }
        }

        [Fact]
        public void ModeSetupOpensThePlatformsModeSetupPanel()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                program.PressFrontPanel("Mode Setup");
                Assert.IsType<ModeSetupPanelBaseInfo>(program.Column.Current);
            }
        }

        [Fact]
        public void PresetKeyPresetsTheMode()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                // Simulation is switched on first, so that the 0 read back after Preset proves the
                // front-panel key reset it.
                program.Scpi(":DIAG:SIM ON");
                program.PressFrontPanel("Preset");
                Assert.Equal("0", program.Scpi(":DIAG:SIM?").Trim());
            }
        }

        [Fact]
        public void ExportTracePanelSetsTheTraceHighlightsItAndGoesBack()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                program.PressFrontPanel("Save");
                // The panel instance is fetched from the column's provider so the test can call
                // SetTraceNum on it directly and later read Button3.
                ADemodExportTracePanel trace = (ADemodExportTracePanel)program.Column.AppPanelProvider[typeof(ADemodExportTracePanel)];
                program.Column.SetContext(new SoftPanelActivationInfo(typeof(ADemodExportTracePanel)));
                // With trace number 3 only the first three trace keys are shown. Pump lets the
                // panel redraw before the keys are read.
                trace.SetTraceNum(3);
                program.Pump();
                Assert.Equal(new[] { "RF Spectrum", "Demod", "Demod Avg" }, Labels(program));
                program.Press("Demod Avg");
                // Pressing the third key sets ExportTraceType to DemodAvg, highlights Button3 and
                // returns to the export data panel.
                Assert.Equal(MarkerTrace.DemodAvg, program.Parameter<IEnumParameter>("ExportTraceType").Value);
                Assert.Equal(SoftKeyStates.Highlighted, trace.Button3.KeyState);
                Assert.IsType<ADemodExportDataPanel>(program.Column.Current);
            }
        }

        [Fact]
        public void ImportDataOpensTheSelectedLimit()
        {
            Directory.CreateDirectory(Path.Combine(RunningProgram.Data, "limits"));
            // A two-point limit file is written before start so Open has data to read.
            // CreateDirectory does nothing if the folder exists, and WriteAllLines replaces an
            // earlier file.
            File.WriteAllLines(Path.Combine(RunningProgram.Data, "limits", "Limit3.csv"), new[] { "1e6,-10", "2e6,-20" });
            using (RunningProgram program = new RunningProgram("FM"))
            {
                program.Column.SetContext(new SoftPanelActivationInfo(typeof(ADemodImportDataPanel)));
                program.Pump();
                program.Press("Limit");
                Assert.IsType<SelectLimitLinesPanelInfo>(program.Column.Current);
                program.Press("Limit 3");
                Assert.IsType<ADemodImportDataPanel>(program.Column.Current);
                // Choosing Limit 3 returns to the import panel, whose Limit key then shows 3 on
                // its second line.
                Assert.Equal("Limit\n3", program.Key("Limit").Text);
                program.Press("Open...");
                // The message gives the number of points read (2) and the full path of the file.
                Assert.Contains("Read 2 points into Limit 3 from " + Path.Combine(RunningProgram.Data, "limits", "Limit3.csv"), program.Output);
            }
        }

        [Fact]
        public void StereoTracePanelFansOutAndShowsTheChoiceOnItsChannelKey()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                // The stereo trace panel is opened by type with an empty argument array and shows
                // five channel keys.
                program.Column.SetContext(new SoftPanelActivationInfo(typeof(ADemodExportTracePanelInfo_Stereo), new object[0]));
                program.Pump();
                Assert.Equal(new[] { "MPX", "Mono", "Stereo", "Left", "Right" }, Labels(program));
                program.Press("MPX");
                // Pressing MPX fans out six keys, each labelled MPX with a trace name on a second
                // line.
                Assert.Equal(6, program.Keys().Count(k => k.Text.StartsWith("MPX\n")));
                // The test expects the choice to set ExportTraceType_Stereo and show on the MPX
                // key, while Mono keeps its plain label.
                program.Press("MPX\nDemod Avg");
                Assert.Equal(MarkerTrace_Stereo.DemodAvg, program.Parameter<IEnumParameter>("ExportTraceType_Stereo").Value);
                Assert.Equal("MPX\nDemod Avg", program.Key("MPX").Text);
                Assert.Equal("Mono", program.Key("Mono").Text);
            }
        }
    }
}
