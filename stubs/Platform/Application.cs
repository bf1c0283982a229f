// Stand-in for the instrument platform: application base, view base, state factories and sharing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.SA.AppCommon;
using Agilent.SA.AppMain;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;

namespace Agilent.SA.AppMain
{
    public interface IApplicationInfo { string Name { get; } }

    internal class ApplicationInfo : IApplicationInfo
    {
        public ApplicationInfo(string name) { Name = name; }

        public string Name { get; }
    }
}

namespace Agilent.SA.Application
{
    public interface IApplication
    {
        string Name { get; }
        IMeasurement CurrentMeasurement { get; }
        IMeasurement GetMeasurement(string name);
        IDataDictionary DataDictionary { get; }
    }

    /// <summary>A mode: its data dictionary, measurements, SCPI registrations and preset.</summary>
    public class ApplicationBase : IApplication
    {
        protected ScpiExtender _scpiExtender = new ScpiExtender();
        protected SharingTable _sharingTable = new SharingTable();
        private readonly List<IMeasurement> m_measurements = new List<IMeasurement>();

        public string ApplicationName { get; set; }
        public string Name { get { return ApplicationName; } }
        public int HelpContext { get; set; }
        public IDataDictionary DataDictionary { get; } = new DataDictionary();
        public IMeasurement CurrentMeasurement { get; set; }
        internal ScpiExtender Extender { get { return _scpiExtender; } }

        public virtual void Initialize(IApplicationInfo appInfo, string measName) { }

        public IMeasurement GetMeasurement(string name)
        {
            return m_measurements.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddMeasurement(IMeasurement measurement) { m_measurements.Add(measurement); }

        public void RemoveMeasurement(IMeasurement measurement)
        {
            m_measurements.Remove(measurement);
            if (CurrentMeasurement == measurement) CurrentMeasurement = m_measurements.FirstOrDefault();
        }

        public void EnableMeasurements(ArrayList measurements)
        {
            foreach (IMeasurement measurement in measurements)
                if (measurement != null && !m_measurements.Contains(measurement)) m_measurements.Add(measurement);
        }

        /// <summary>The measurement named at start, or the default when the name names none.</summary>
        public void SetDefaultOrSelectedMeasurement(IMeasurement defaultMeasurement, string measName)
        {
            CurrentMeasurement = (measName == null ? null : GetMeasurement(measName)) ?? defaultMeasurement;
        }

        protected virtual void AddScpi(ScpiTree theTree)
        {
            _scpiExtender.Apply(theTree);
            theTree.Add("*RST", new ImmediateActionCommand(new ImmediateAction { CallbackDelegate = new Action(() => Preset(true)) }));
            theTree.Add(":SYSTem:PRESet", new ImmediateActionCommand(new ImmediateAction { CallbackDelegate = new Action(() => Preset(false)) }));
        }

        /// <summary>Every parameter of the state goes back to its default; those saved with the application stay.</summary>
        public virtual void Preset(bool ieee)
        {
            foreach (IParameter parameter in DataDictionary.Values.OfType<IParameter>())
                if (parameter.SaveRecallType != SaveRecallType.Application) parameter.Preset();
        }

        /// <summary>Starts the current measurement; the stand-in has no hardware to start.</summary>
        protected virtual void DoStart() { }

        /// <summary>Couples the parameters; the stand-in holds no couplings.</summary>
        protected void CoupleParameters() { }

        internal void BuildScpi(ScpiTree tree) { AddScpi(tree); }

        internal void Start() { DoStart(); }
    }

    /// <summary>Collects the mode's SCPI registrations until the tree is built.</summary>
    public class ScpiExtender
    {
        private readonly List<KeyValuePair<string, ScpiCommand>> m_commands = new List<KeyValuePair<string, ScpiCommand>>();

        public void SetImmediateActionCommand(ImmediateAction action, string header)
        {
            m_commands.Add(new KeyValuePair<string, ScpiCommand>(header, new ImmediateActionCommand(action)));
        }

        internal void SetParameterCommand(IParameter parameter, string header)
        {
            m_commands.Add(new KeyValuePair<string, ScpiCommand>(header, new ParameterCommand(parameter)));
        }

        internal void Apply(ScpiTree tree)
        {
            foreach (KeyValuePair<string, ScpiCommand> command in m_commands) tree.Add(command.Key, command.Value);
        }
    }

    public class SharingInfo
    {
        public SharingInfo(string scpiCommand) : this(scpiCommand, null) { }

        public SharingInfo(string scpiCommand, object option) { ScpiCommand = scpiCommand; }

        public string ScpiCommand { get; }
    }

    public class SharingTable
    {
        internal readonly List<KeyValuePair<string, SharingInfo>> Entries = new List<KeyValuePair<string, SharingInfo>>();

        public void Add(string name, SharingInfo info) { Entries.Add(new KeyValuePair<string, SharingInfo>(name, info)); }
    }

    /// <summary>Puts the shared parameters the platform holds into the mode and registers their SCPI headers.</summary>
    public static class StateSharing
    {
        public static void Configure(ApplicationBase app, SharingTable table)
        {
            Dictionary<string, IParameter> held = SharedParameters();
            foreach (KeyValuePair<string, SharingInfo> entry in table.Entries)
            {
                if (!held.TryGetValue(entry.Key, out IParameter parameter)) continue;
                parameter.Key = entry.Key;
                app.DataDictionary.Add(entry.Key, parameter);
                if (!string.IsNullOrEmpty(entry.Value.ScpiCommand)) app.Extender.SetParameterCommand(parameter, entry.Value.ScpiCommand);
            }
        }

        /// <summary>The amplitude settings of the stand-in analyzer.</summary>
        private static Dictionary<string, IParameter> SharedParameters()
        {
            return new Dictionary<string, IParameter>
            {
                { "Mechanical Atten", new RelativeAmplitudeParameter { Value = 10.0, DefaultValue = 10.0 } },
                { "Mechanical Atten Step Size", new RelativeAmplitudeParameter { Value = 2.0, DefaultValue = 2.0 } },
                { "Electrical Atten", new RelativeAmplitudeParameter() },
                { "Electrical Atten State", new BooleanParameter() },
                { "Pre-Adjust Atten", new EnumParameter<PowRfRangeOptCommandType>(false) },
                { "Internal Preamp", new BooleanParameter() },
                { "Internal Preamp Band", new EnumParameter<PreampBand>(false) },
            };
        }
    }

    public static class BackplaneTriggerParamSharing
    {
        public static void AddSharingInfo(SharingTable table)
        {
            table.Add("Backplane Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:BACKplane:DELay"));
        }
    }

    public static class InternalTriggerParamSharing
    {
        public static void AddSharingInfo(SharingTable table)
        {
            table.Add("Internal Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:INTernal:DELay"));
        }
    }

    /// <summary>Adds every parameter field of a state factory to the dictionary under its key, with its SCPI header.</summary>
    public class StateFactoryManager : IDisposable
    {
        private readonly IDataDictionary m_data;
        private readonly ScpiExtender m_extender;

        public StateFactoryManager(IDataDictionary data, ScpiExtender extender)
        {
            m_data = data;
            m_extender = extender;
        }

        public void Add(Agilent.Sa.System.StateFactoryBase factory, bool ownedByMode)
        {
            for (Type type = factory.GetType(); type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(factory) is IParameter parameter) m_data.Add(parameter.Key, parameter);
            foreach (KeyValuePair<IParameter, string> command in factory.ScpiCommands) m_extender.SetParameterCommand(command.Key, command.Value);
        }

        public void Dispose() { }
    }

    /// <summary>The mode's trigger settings; the stand-in analyzer has no trigger hardware, so it holds none.</summary>
    public class ModeTriggerParamFactory : Agilent.Sa.System.StateFactoryBase
    {
        public ModeTriggerParamFactory(IDataDictionary data, ScpiExtender extender) : base("ModeTriggerParamFactory") { }
    }

    public static class GlobalStateUtility
    {
        public static void InitGlobalCenterFrequencySupportedState(IDataDictionary data)
        {
            data.Add("Global Center Frequency Supported", new BooleanParameter { Key = "Global Center Frequency Supported", Value = true, DefaultValue = true });
        }
    }

    public static class ApplicationResourceHelper
    {
        public static string GetEnglishMessage(string resource) { return resource; }
        public static string GetMessage(string resource) { return resource; }
    }

    /// <summary>The mode's view: the current measurement's display, with the soft-key column beside it.</summary>
    public class ApplicationView : UserControl
    {
        protected IApplication _application;

        public ApplicationView(InstrumentStyle style, IApplication application)
        {
            _application = application;
            PanelBase = new SoftPanelContainer(application.DataDictionary);
        }

        public SoftPanelContainer PanelBase { get; }
        public IDataDictionary DataDictionary { get { return _application.DataDictionary; } }

        public void AddView(IMeasurement measurement, Type viewType)
        {
            Control view = (Control)Activator.CreateInstance(viewType, measurement);
            view.Dock = DockStyle.Fill;
            view.Visible = measurement == _application.CurrentMeasurement;
            Controls.Add(view);
        }

        public virtual void ShowRecall() { }

        protected virtual void ProcessModeSetup() { }

        internal void ModeSetup() { ProcessModeSetup(); }
    }
}

namespace Agilent.Sa.System
{
    /// <summary>A group of parameters with the SCPI headers they answer to.</summary>
    public abstract class StateFactoryBase
    {
        internal readonly List<KeyValuePair<IParameter, string>> ScpiCommands = new List<KeyValuePair<IParameter, string>>();

        protected StateFactoryBase(string name) { }

        protected void SetScpiCommand(IParameter parameter, string header)
        {
            ScpiCommands.Add(new KeyValuePair<IParameter, string>(parameter, header));
        }
    }
}
