// Stand-in for the instrument platform: utilities, platform types, measurement helpers and resources.
using System;
using System.Configuration;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.Utils
{
    public static class LicenseUtil
    {
        /// <summary>The stand-in analyzer is not in secure mode: files may be written and read.</summary>
        public static bool IsDiskAccessAllowed { get { return true; } }
    }

    /// <summary>The front end of the stand-in analyzer: a mechanical attenuator and an internal preamp.</summary>
    public static class IoUtils
    {
        public static bool AttenIsAvailable { get { return true; } }
        public static bool InternalPreampAvailable { get { return true; } }
        public static bool PreselScpiAvailable { get { return false; } }
        public static bool RFInputPowerRangingAvailable { get { return false; } }
    }

    public static class DDUtil
    {
        public static object NullCheck(IDataDictionary data, string key)
        {
            return data.SafeGet(key) ?? throw new InvalidOperationException(key + " is not in the data dictionary");
        }
    }

    /// <summary>The program's settings (appSettings of its config file).</summary>
    public class AssemblySettings
    {
        public string this[string key] { get { return ConfigurationManager.AppSettings[key]; } }
    }
}

namespace Agilent.SA.Types
{
    public enum PowRfRangeOptCommandType { MinMaxMechanicalAtten }
    public enum ExtGain { Preamp }
    public enum MicrowavePathEnum { Automatic }
    public enum PreampBand { Low, Full }
}

namespace Agilent.SA.Measurements
{
    public interface IMeasurement
    {
        string Name { get; }
        string ScpiName { get; }
    }

    public interface IStepProvider { double Step { get; } }

    public interface IQuantizationProvider { double Quantize(double value); }

    public static class AttenParamFactory
    {
        public static IRelativeAmplitudeParameter CreatePeakToAverageRatio(Agilent.SA.Application.ScpiExtender extender, double defaultValue, bool enabled)
        {
            return new RelativeAmplitudeParameter { Key = "Peak To Average Ratio", Value = defaultValue, DefaultValue = defaultValue, Enabled = enabled };
        }
    }

    /// <summary>Steps the mechanical attenuator by its step size.</summary>
    public class MechAttenStepProvider : IStepProvider
    {
        protected readonly IRelativeAmplitudeParameter m_stepSize;

        public MechAttenStepProvider(IRelativeAmplitudeParameter stepSize) { m_stepSize = stepSize; }

        public double Step { get { return m_stepSize.Value; } }
    }

    public class MechAttenRpgProvider : MechAttenStepProvider
    {
        public MechAttenRpgProvider(IRelativeAmplitudeParameter stepSize) : base(stepSize) { }
    }

    /// <summary>Rounds an entered attenuation to a whole number of steps.</summary>
    public class MechAttenQuantizationProvider : MechAttenStepProvider, IQuantizationProvider
    {
        public MechAttenQuantizationProvider(IRelativeAmplitudeParameter stepSize) : base(stepSize) { }

        public double Quantize(double value) { return Step > 0 ? Math.Round(value / Step) * Step : value; }
    }
}

namespace Agilent.SA.Application.ResourceCatalog
{
    public static class SoftpanelResources
    {
        public static string ImportDataTitle { get { return "Import Data"; } }
        public static string Limit { get { return "Limit"; } }
        public static string Open { get { return "Open..."; } }
        public static string RecallTitle { get { return "Recall"; } }
        public static string State { get { return "State"; } }
    }
}

namespace Agilent.SA.Application.ResourceCatalog.files.Common
{
    public static class CommonResources
    {
        public static string StateIsDefaultedToCurrentlyOffButItCanNotBeSetWhileInMode { get { return "Settings conflict; the state is off and can not be set in this measurement"; } }
        public static string BooleanParameterIsNotApplicableToCurrentSetup { get { return "Settings conflict; not applicable to the current setup"; } }
        public static string BooleanParameterIsNotApplicableWhenElectricalAttenuatorIsOff { get { return "Settings conflict; not applicable when the electrical attenuator is off"; } }
    }
}

// Namespaces the mode imports that hold nothing it uses here.
namespace Agilent.SA.Application.Controls { internal static class Namespace { } }
namespace Agilent.SA.Measurements.Commands { internal static class Namespace { } }
namespace Agilent.SA.ui.control { internal static class Namespace { } }
namespace Agilent.SA.Common { internal static class Namespace { } }
namespace Agilent.SA.ApplicationCore { internal static class Namespace { } }
namespace Agilent.SA.Automation { internal static class Namespace { } }
namespace Agilent.SA.Automation.Help { internal static class Namespace { } }
namespace Agilent.SA.Infrastructure { internal static class Namespace { } }
namespace Keysight.SA.Base { internal static class Namespace { } }
namespace Keysight.SA.Data.EventSystem { internal static class Namespace { } }
