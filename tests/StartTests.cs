/*
 * Checks what the program holds right after start: the AM, FM and PM measurements but no FM
 * Stereo, the current measurement named by the argument (AM when there is none), one visible view
 * container, and front-end parameters set up from the platform. One test swaps in a system data
 * service whose platform database reports no preamp, and restores a fresh service in finally so
 * later tests start with the default one.
 */
using System.Collections;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.Measurements.ADemod;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Xunit;

namespace ADemod.Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData("FM", "FM")]
        [InlineData(null, "AM")]
        public void StartHoldsAmFmPmWithoutFmStereoInTheNamedMeasurement(string argument, string current)
        {
            // The null row starts the program with no arguments at all.
            using (RunningProgram program = argument == null ? new RunningProgram() : new RunningProgram(argument))
            {
                Assert.NotNull(program.App.GetMeasurement("AM"));
                Assert.NotNull(program.App.GetMeasurement("FM"));
                Assert.NotNull(program.App.GetMeasurement("PM"));
                Assert.Null(program.App.GetMeasurement("FMSTereo"));
                Assert.Equal(current, program.App.CurrentMeasurement.Name);
                // Assert.Single with a predicate requires exactly one visible child, and that
                // child must be the ADemod view container.
                Assert.IsType<ADemodViewContainer>(Assert.Single(program.Form.View.Controls.Cast<System.Windows.Forms.Control>(), c => c.Visible));
            }
        }

        [Fact]
        public void StartTurnsTheMissingElectricalAttenuatorOffAndLeavesThePreampOn()
        {
            using (RunningProgram program = new RunningProgram("FM"))
            {
                IBooleanParameter state = program.Parameter<IBooleanParameter>("Electrical Atten State");
                IRelativeAmplitudeParameter atten = program.Parameter<IRelativeAmplitudeParameter>("Electrical Atten");
                Assert.False(state.Value);
                Assert.False(state.Enabled);
                Assert.Equal(0.0, atten.Value);
                Assert.False(atten.Enabled);
                Assert.True(program.Parameter<IBooleanParameter>("Internal Preamp").Enabled);
                Assert.Equal(ExtGain.Preamp, program.Parameter<IEnumParameter>("ExternalGainValueSelection").Value);
            }
        }

        [Fact]
        public void StartWithoutPreampDisablesThePreampKeys()
        {
            SystemDataService noPreamp = new SystemDataService();
            // The test expects a PreampMaxFreq of 0 to make the program start with its preamp keys
            // disabled.
            noPreamp.DataDictionary.SafeGet<Hashtable>("PlatformDatabase")["PreampMaxFreq"] = 0.0;
            InstrumentServiceProvider.AddService<ISystemDataService>(noPreamp);
            try
            {
                using (RunningProgram program = new RunningProgram("FM"))
                {
                    Assert.False(program.Parameter<IBooleanParameter>("Internal Preamp").Enabled);
                    Assert.False(program.Parameter<IEnumParameter>("Internal Preamp Band").Enabled);
                    // Turning the gain on is then refused with a -221 conflict.
                    Assert.Contains("-221", program.Scpi(":POW:GAIN ON"));
                }
            }
            finally
            {
                // This runs even if an assertion fails, so the edited database never leaks into
                // later tests.
                InstrumentServiceProvider.AddService<ISystemDataService>(new SystemDataService());
            }
        }
    }
}
