/*
 * Builds the analog demodulation application from AM, FM, PM and FM stereo measurements and wires
 * their shared instrument state. Initialize sets up the attenuation parameters and state
 * factories, then copies the platform database and writes license flags into that copy. It then
 * creates and registers the four measurements, adds the autoscale SCPI command, fills the sharing
 * table and applies the FM stereo license. GetPlatformInformation must run before
 * SetMeasurementLicense and DoStart, because both read m_platformDBItems. Preset applies the
 * license again, and DoStart resets the external gain, microwave path, electrical attenuator and
 * preamp settings from the platform table before the base start runs.
 */
using Agilent.SA.ADemod;
using Agilent.SA.Application;
using Agilent.SA.Types;
using System;
using System.Collections;
using System.IO;
using Agilent.SA.Application.ResourceCatalog.files.Common;
using Agilent.SA.AppMain;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.ADemod;
using Agilent.SA.ui.control;
using Agilent.SA.Utils;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Xsa.Measurement.Core;
using Agilent.Scpi.SCPIEngine;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Serialize;

namespace Agilent.SA.ADemod
{
    /// <summary>
    /// ADemodApp class inheriting from Agilent.SA.Application.ApplicationBase
    /// </summary>
    public class ADemodApp : ApplicationBase
    {
        #region members
        
        /// <summary>
        /// Each of the four measurements is created and registered in Initialize;
        /// SetMeasurementLicense removes the FM stereo one when its license flag is not true.
        /// </summary>
        private ADemodMeasurement m_fmMeasurement = null;
        private ADemodMeasurement m_amMeasurement = null;
        private ADemodMeasurement m_pmMeasurement = null;
        private ADemodMeasurement m_fmStereoMeasurement = null;
        /// <summary>
        /// Shallow copy of the system platform database, with this application's license entries
        /// added; it is published to DataDictionary under "PlatformDatabase".
        /// </summary>
        private Hashtable m_platformDBItems = null;
        /// <summary>
        /// Selects which external gain value is in use; DoStart resets it to Preamp on every start.
        /// </summary>
        private IEnumParameter m_extGainValueSelect = null;
        /// <summary>
        /// Autoscale action bound to the "[:SENSe]:AUToscale" command; running it calls
        /// RunAutoScale.
        /// </summary>
        ImmediateAction m_autoScale = null;
        /// <summary>
        /// Mechanical attenuator range optimization choice, built in Initialize before base
        /// initialization.
        /// </summary>
        private IEnumParameter m_optAttenMinClip = null;
        /// <summary>
        /// Peak-to-average ratio parameter, built by the attenuation factory with an initial value
        /// of 0.0.
        /// </summary>
        private IRelativeAmplitudeParameter m_peakToMeanRatio = null;

        #endregion

        #region Initialization
        /// <summary>
        /// This is the constructor
        /// </summary>
        public ADemodApp()
        {
            // The same "ADEMOD" string is the key used for the license lookup and the license
            // subscription in GetPlatformInformation.
            base.ApplicationName = "ADEMOD";
            this.HelpContext = 3529;
        }
        /// <summary>
        /// Initialize of this application
        /// This will be called before data registration without UI.
        /// NO Scpi Registration.
        /// </summary>
        /// <param name="appInfo"></param>
        /// <param name="measName"></param>
        public override void Initialize(IApplicationInfo appInfo, string measName)
        {
            // Both parameters are built before base.Initialize runs.
            m_peakToMeanRatio = AttenParamFactory.CreatePeakToAverageRatio(_scpiExtender, 0.0, true);
            // Defaults to MinMaxMechanicalAtten, wraps around when stepped past either end, and is
            // saved with the application rather than with the instrument state.
            m_optAttenMinClip = new EnumParameter<PowRfRangeOptCommandType>(true, null);
            m_optAttenMinClip.DefaultValue = PowRfRangeOptCommandType.MinMaxMechanicalAtten;
            m_optAttenMinClip.DisabledErrorMessage = "";
            m_optAttenMinClip.FormatProvider = null;
            m_optAttenMinClip.Key = "Optimize Mechanical Atten Range";
            m_optAttenMinClip.Value = m_optAttenMinClip.DefaultValue;
            m_optAttenMinClip.WrapAround = true;
            m_optAttenMinClip.SaveRecallType = SaveRecallType.Application;
            base.Initialize(appInfo, measName);
            // The using block disposes the manager once all four factories have been added.
            using (StateFactoryManager stateHelper = new StateFactoryManager(this.DataDictionary, _scpiExtender))
            {
                stateHelper.Add(new ModeTriggerParamFactory(DataDictionary, _scpiExtender), true);
                stateHelper.Add(new DiagStateFactory(), true);
                stateHelper.Add(new ExportDataStateFactory(DataDictionary), true);
                stateHelper.Add(new ImportDataStateFactory(DataDictionary), true);
            }

            AssemblySettings settings = new AssemblySettings();
            // The version tag is "ADEMOD." followed by the ApplicationVersion setting; each
            // measurement receives it.
            string version = "ADEMOD." + settings["ApplicationVersion"];
            // Must run before SetMeasurementLicense at the end of this method, which reads the
            // license flag this call writes.
            GetPlatformInformation();
            // Assembly.Load throws if no assembly named MeasScience can be found, which stops
            // initialization before any measurement exists.
            System.Reflection.Assembly measScience = System.Reflection.Assembly.Load("MeasScience");
            //Create the measurms
            m_amMeasurement = new ADemodMeasurement(DemodType.AM, "AM", this, new MeasConfig());
            m_amMeasurement.ConstructRelationWithMac(version, measScience);
            this.AddMeasurement(m_amMeasurement);
            m_fmMeasurement = new ADemodMeasurement(DemodType.FM, "FM", this, new MeasConfig());
            m_fmMeasurement.ConstructRelationWithMac(version, measScience);
            this.AddMeasurement(m_fmMeasurement);
            m_pmMeasurement = new ADemodMeasurement(DemodType.PM, "PM", this, new MeasConfig());
            m_pmMeasurement.ConstructRelationWithMac(version, measScience);
            this.AddMeasurement(m_pmMeasurement);
            // The FM stereo measurement is always registered here, even when unlicensed;
            // SetMeasurementLicense decides later whether it stays.
            m_fmStereoMeasurement = new ADemodMeasurement(DemodType.FMStereo, "FMSTereo", this, new MeasConfig());
            m_fmStereoMeasurement.ConstructRelationWithMac(version, measScience);
            this.AddMeasurement(m_fmStereoMeasurement);
            // set default measurement
            SetDefaultOrSelectedMeasurement(m_amMeasurement, measName);
            // create immidiateAction, for command "[:SENSe]:AUToscale"
            m_autoScale = new ImmediateAction();
            // Stored in the data dictionary under the key "m_autoScale" next to the shared
            // parameters.
            this.DataDictionary.Add("m_autoScale", m_autoScale);
            // The callback forwards to the autoscale of whichever measurement is current at the
            // time the command runs.
            m_autoScale.CallbackDelegate = new VoidDelegate(RunAutoScale);
            this._scpiExtender.SetImmediateActionCommand(m_autoScale, "[:SENSe]:AUToscale");
            // create m_parameterShare
            ParameterSharing();
            InitializeDataObjectByMode();

            // The electrical attenuator state defaults to on, and its current value is set to on
            // as well; DoStart later overrides it according to the hardware.
            IBooleanParameter attenState = DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State");
            attenState.AllowReentrantCalls = true;
            attenState.DefaultValue = true;
            attenState.Value = true;

            IEnumParameter presetAtten = DataDictionary.SafeGet<IEnumParameter>("Pre-Adjust Atten");
            presetAtten.AllowReentrantCalls = true;

            // Unlike the optimization choice above, this one does not wrap around and is saved
            // with the state.
            m_extGainValueSelect = new EnumParameter<ExtGain>(false, null);
            m_extGainValueSelect.Key = "ExternalGainValueSelection";
            m_extGainValueSelect.DefaultValue = ExtGain.Preamp;
            // Set the initial value to be the preamp
            m_extGainValueSelect.Value = m_extGainValueSelect.DefaultValue;
            // set the save recall type
            m_extGainValueSelect.SaveRecallType = SaveRecallType.State;
            DataDictionary.Add("ExternalGainValueSelection", m_extGainValueSelect);

            GlobalStateUtility.InitGlobalCenterFrequencySupportedState(DataDictionary);

            // Runs last so it sees the FM stereo flag that GetPlatformInformation stored.
            SetMeasurementLicense();
        }

        /// <summary>
        /// Copies the system platform table, adds the analog demod license info, subscribes to
        /// license changes and stores the copy in this application's dictionary.
        /// </summary>
        private void GetPlatformInformation()
        {
            ISystemDataService systemDataService = InstrumentServiceProvider.GetService<ISystemDataService>();
            Hashtable platformDBItems = systemDataService.DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            // Hashtable.Clone makes a shallow copy, so adding or replacing entries here leaves the
            // system service's table untouched.
            m_platformDBItems = (Hashtable)platformDBItems.Clone();

            ILogicalLicenseHandler licenseServer = LicenseHandlerHelper.GetLicenseHandler();
            ILogicalLicenseInfo info = licenseServer.GetLicenseInfo("ADEMOD");
            // Only an existing license whose State is true is stored and checked; otherwise
            // CheckLicenses is not called and no FM stereo flag is written here.
            if (info != null && info.State)
            {
                m_platformDBItems["AnalogDemoApplicationLicense"] = info;
                CheckLicenses(info);
            }
            // The subscription is made whether or not the license is active now, so a license
            // gained later still reaches OnAnlogDemodLicenseStateChanged.
            licenseServer.Subscribe("ADEMOD", OnAnlogDemodLicenseStateChanged);

            // Always clear the previous low band switch bypass mode at initialization
            if (m_platformDBItems.Contains("LowBand Switch Bypass"))
            {
                m_platformDBItems["LowBand Switch Bypass"] = false;
            }

            // The application sees the modified copy, not the system table.
            DataDictionary["PlatformDatabase"] = m_platformDBItems;
        }

        /// <summary>
        /// Sets the FM stereo flag from the license properties and passes the control-restriction
        /// license state to a new LicenseUtils.
        /// </summary>
        private void CheckLicenses(ILogicalLicenseInfo info)
        {
            // The flag is reset first, so it ends up true only when the license property reports
            // FM stereo.
            m_platformDBItems["FMStereoLicense"] = false;

            // With a null info or a Property of another type, state is null and both checks below
            // are false.
            ILicenseState<AnalogDemodType> state = info?.Property as ILicenseState<AnalogDemodType>;
            if (state != null && state.IsLicensed(AnalogDemodType.FMStereo))
            {
                m_platformDBItems["FMStereoLicense"] = true;
            }

            // The new LicenseUtils receives true only when the control-restriction type is
            // licensed; the instance is not stored.
            new LicenseUtils(state != null && state.IsLicensed(AnalogDemodType.AnalogdemodControlRestriction));
        }

        /// <summary>
        /// License change handler: an active license rechecks the flags and anything else clears
        /// the FM stereo flag.
        /// </summary>
        private void OnAnlogDemodLicenseStateChanged(object sender, EventArgs e)
        {
            // Events that do not carry LogicalLicenseChangedEventArgs are ignored.
            LogicalLicenseChangedEventArgs args = e as LogicalLicenseChangedEventArgs;
            if (args != null)
            {
                ILogicalLicenseInfo info = args.Info;
                // Only the flag changes here; the measurement list follows it the next time
                // SetMeasurementLicense runs, from Initialize or Preset.
                if (info != null && info.State)
                {
                    CheckLicenses(info);
                }
                // License is not available
                else
                {
                    m_platformDBItems["FMStereoLicense"] = false;
                }
            }
        }

        /// <summary>
        /// Set measurement license.
        /// </summary>
         private void SetMeasurementLicense()
        {
            // if license is enabled for FMStereo, then
            // add the FMStereo measurement to the list of measurements, else don't
            bool license = false;
            // A missing table or a missing key both leave the license false.
            if (m_platformDBItems != null && m_platformDBItems.ContainsKey("FMStereoLicense"))
            {
                // The entry is unboxed, so a value that is not a bool throws InvalidCastException.
                license = (bool)m_platformDBItems["FMStereoLicense"];
            }
            // Licensed: all four measurements are passed to EnableMeasurements in AM, FM, PM, FM
            // stereo order. Unlicensed: the FM stereo measurement is removed.
            if (license)
            {
                ArrayList measlist = new ArrayList();
                IMeasurement meas = GetMeasurement(m_amMeasurement.Name);
                measlist.Add(meas);
                meas = GetMeasurement(m_fmMeasurement.Name);
                measlist.Add(meas);
                meas = GetMeasurement(m_pmMeasurement.Name);
                measlist.Add(meas);
                meas = GetMeasurement(m_fmStereoMeasurement.Name);
                measlist.Add(meas);
                EnableMeasurements(measlist);
            }
            else
            {
                ArrayList disabledMeases = new ArrayList();
                IMeasurement meas = GetMeasurement(m_amMeasurement.Name);
                disabledMeases.Add(meas);
                meas = GetMeasurement(m_fmMeasurement.Name);
                disabledMeases.Add(meas);
                meas = GetMeasurement(m_pmMeasurement.Name);
                disabledMeases.Add(meas);
                meas = GetMeasurement(m_fmStereoMeasurement.Name);
                // Only FM stereo is removed; AM, FM and PM remain registered.
                RemoveMeasurement(meas);
            }
        }

        /// <summary>
        /// Each entry maps a data dictionary key to its SCPI command so that every measurement uses
        /// the same parameter object; StateSharing.Configure at the end applies the whole table.
        /// </summary>
        private void ParameterSharing()
        {
            // Example: need pox, app1 creates a data object named x and then 
            // all measurements can get the same value and can sync the new value of x,like
            _sharingTable.Add("Center Frequency", new SharingInfo("[:SENSe]:FREQuency:CENTer"));
            _sharingTable.Add("Center Frequency Step", new SharingInfo("[:SENSe]:FREQuency:CENTer:STEP[:INCRement]"));
            _sharingTable.Add("Center Frequency Step State", new SharingInfo("[:SENSe]:FREQuency:CENTer:STEP:AUTO"));

            // Trigger setup
            _sharingTable.Add("Video Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:LEVel"));
            _sharingTable.Add("Video Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:SLOPe"));
            _sharingTable.Add("Video Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:DELay"));
            _sharingTable.Add("Video Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:DELay:STATe"));
            _sharingTable.Add("Line Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:LINE:SLOPe"));
            _sharingTable.Add("Line Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:LINE:DELay"));
            _sharingTable.Add("Line Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:LINE:DELay:STATe"));

            // External Array Trigger Setup
            _sharingTable.Add("External Array Trigger Level", new SharingInfo(ScpiStrings.TrigSeqExtLev));
            _sharingTable.Add("External Array Trigger Slope", new SharingInfo(ScpiStrings.TrigSeqExtSlop));
            _sharingTable.Add("External Array Trigger Delay", new SharingInfo(ScpiStrings.TrigSeqExtDel));
            _sharingTable.Add("External Array Trigger Delay State", new SharingInfo(ScpiStrings.TrigSeqExtDelStat));
            _sharingTable.Add("External Array Trigger Zero Span Delay Comp", new SharingInfo(ScpiStrings.TrigSeqExtDelComp));

            // RFburst
            _sharingTable.Add("RFBurst Trigger Level Abs", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:ABSolute"));
            _sharingTable.Add("RFBurst Trigger Level Type", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:TYPE", null));
            _sharingTable.Add("RFBurst Trigger Level Rel", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:RELative"));
            _sharingTable.Add("RFBurst Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:SLOPe"));
            _sharingTable.Add("RFBurst Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay"));
            _sharingTable.Add("RFBurst Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay:STATe"));
            _sharingTable.Add("RFBurst Trigger Freq Selectivity", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:FSELectivity[:STATe]"));
            _sharingTable.Add("RFBurst Trigger Zero Span Delay Comp", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay:COMPensation"));

            // periodic Timer
            _sharingTable.Add("Periodic Timer Period", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PERiod"));
            _sharingTable.Add("Periodic Timer Offset RUI", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:ADJust", false));
            _sharingTable.Add("Periodic Timer Offset MUI", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:OFFSet"));
            _sharingTable.Add("Periodic Timer Reset Offset Display", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:OFFSet:DISPlay:RESet"));
            _sharingTable.Add("Periodic Timer Sync Source", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:SYNC"));
            
            _sharingTable.Add("Periodic Timer Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:DELay"));
            _sharingTable.Add("Periodic Timer Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:DELay:STATe"));

            //  ATrigger
            _sharingTable.Add("Automatic Trigger Time", new SharingInfo("TRIGger[:SEQuence]:ATRigger[:TIME]"));
            _sharingTable.Add("Automatic Trigger Time State", new SharingInfo(":TRIGger[:SEQuence]:ATRigger:STATe"));

            // Trigger holdoff
            _sharingTable.Add("Trigger Holdoff", new SharingInfo("TRIGger[:SEQuence]:HOLDoff"));
            _sharingTable.Add("Trigger Holdoff State", new SharingInfo(":TRIGger[:SEQuence]:HOLDoff:STATe"));
            // Rfburst and Period Timer trigger Bandwidth and Auto filter
            _sharingTable.Add("RFBurst Trigger Bandwidth", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:PATH"));
            _sharingTable.Add("RFBurst Trigger Bandwidth Auto", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:PATH:AUTO"));
            _sharingTable.Add("Period Timer RfBurst Trigger Bandwidth", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PATH"));
            _sharingTable.Add("Period Timer RfBurst Trigger Bandwidth Auto", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PATH:AUTO"));
            
            // add the sharing info for the backplane triggers
            BackplaneTriggerParamSharing.AddSharingInfo(_sharingTable);
            InternalTriggerParamSharing.AddSharingInfo(_sharingTable);


            // Amplitude Setups
            _sharingTable.Add("Mechanical Atten", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAtt : string.Empty));
            _sharingTable.Add("Mechanical Atten Auto", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAttAuto : string.Empty));
            _sharingTable.Add("Electrical Atten", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfEatt : string.Empty));
            _sharingTable.Add("Electrical Atten State", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfEattStat : string.Empty));
            _sharingTable.Add("Pre-Adjust Atten", new SharingInfo(ScpiStrings.SensPowRfRangOptAtt));
            _sharingTable.Add("RF Input Range", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfRangAuto : string.Empty));
            _sharingTable.Add("Mechanical Atten Step Size", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAttStep : string.Empty));
            _sharingTable.Add("Internal Preamp", new SharingInfo(IoUtils.InternalPreampAvailable ? ScpiStrings.SensPowRfGainStat : string.Empty));
            _sharingTable.Add("Internal Preamp Band", new SharingInfo(IoUtils.InternalPreampAvailable ? ScpiStrings.SensPowRfGainBand : string.Empty));
            _sharingTable.Add("Preselector Adjust", new SharingInfo(IoUtils.PreselScpiAvailable ? ScpiStrings.SensPowRfPadj : string.Empty));
            // IsBandZero is shared among measurements without any SCPI command.
            _sharingTable.Add("IsBandZero", new SharingInfo(string.Empty));
            _sharingTable.Add("RangeInDbm", new SharingInfo(IoUtils.RFInputPowerRangingAvailable ? ScpiStrings.SensPowRfRange : string.Empty));
            _sharingTable.Add("Mixer Level Offset", new SharingInfo(IoUtils.RFInputPowerRangingAvailable ? ScpiStrings.SensPowRfRangeMixOffset : string.Empty));

            _sharingTable.Add("Microwave Path Control", new SharingInfo("[:SENSe]:POWer[:RF]:MW:PATH"));
            _sharingTable.Add("Microwave Preselector Bypass BWC", new SharingInfo("[:SENSe]:POWer[:RF]:MW:PRESelector[:STATe]"));

            // Demod Setups
            _sharingTable.Add("SpeakerControl", new SharingInfo("[:SENSe]:SPEaker[:STATe]"));

            //ServicePowerFrontEnd
            _sharingTable.Add("FrontEnd Gain", new SharingInfo(ScpiStrings.ServPowFeGain));
            _sharingTable.Add("FrontEnd Gain Mode", new SharingInfo(ScpiStrings.ServPowFeGainMode));
            // Called once, after every entry has been added to the table.
            StateSharing.Configure(this, _sharingTable);
        }

        /// <summary>
        /// Initializes the data object by mode. 
        /// Note that ADemod requires sharing of amplitude data between Analog Demods
        /// </summary>
        private void InitializeDataObjectByMode()
        {
            // Stepping, RPG changes and typed-entry quantization of the mechanical attenuator all
            // use this one step-size parameter, so changing the step size changes all three.
            IRelativeAmplitudeParameter stepSize = (IRelativeAmplitudeParameter)DDUtil.NullCheck(this.DataDictionary, "Mechanical Atten Step Size");
            IRelativeAmplitudeParameter mechAtten = (IRelativeAmplitudeParameter)DDUtil.NullCheck(this.DataDictionary, "Mechanical Atten");
            mechAtten.StepProvider = new MechAttenStepProvider(stepSize);
            mechAtten.RpgProvider = new MechAttenRpgProvider(stepSize);
            mechAtten.EntryQuantizer = new MechAttenQuantizationProvider(stepSize);
        }

        /// <summary>
        /// Adds the scpi.
        /// <param name="theTree">The the tree.</param>
        /// </summary>
        protected override void AddScpi(ScpiTree theTree)
        {
            // The base tree is built first, then the trace export and import commands are added.
            base.AddScpi(theTree);

            ExportImportTrace exportTraces = new ExportImportTrace(this);
            exportTraces.AddScpi(theTree);

            if (LicenseUtil.IsDiskAccessAllowed)
            {
                // When disk access is allowed, the trace load command is hidden from customers,
                // and limit export and import are added only with the AFP option.
                ScpiNode node = theTree.FindNode("MMEMory:LOAD:TRACe");
                node.CustomerVisible = false;
                if (LicenseUtils.IsOptionAFPLicensed)
                {
                    ExportImportLimit exportLimits = new ExportImportLimit(this);
                    exportLimits.AddScpi(theTree);
                }
            }
        }

        /// <summary>
        /// Preset the ADemod Measurement
        /// </summary>
        /// <param name="ieee"></param>
        public override void Preset(bool ieee)
        {
            // After the base preset, the FM stereo license is applied again, so a license change
            // since Initialize takes effect here.
            base.Preset(ieee);

            SetMeasurementLicense();
        }

        /// <summary>
        /// export trace data into the specified file
        /// </summary>
        /// <param name="trace">Enum ADemodEnum. Which trace to export</param>
        /// <param name="fileName">File path to save</param>
        public void ExportData(WhichTrace trace, string fileName)
        {
            DataContainerType dataType = DataContainerType.Trace;
            int traceNumber;
            // Maps the trace enum to trace numbers 1 to 8; Trace1 and any value not listed go to
            // trace 1, so Trace5 exports trace 5.
            switch (trace)
            {
                case WhichTrace.Trace2:
                    traceNumber = 2;
                    break;
                case WhichTrace.Trace3:
                    traceNumber = 3;
                    break;
                case WhichTrace.Trace4:
                    traceNumber = 4;
                    break;
                case WhichTrace.Trace5:
                    traceNumber = 5;
                    break;
                case WhichTrace.Trace6:
                    traceNumber = 6;
                    break;
                case WhichTrace.Trace7:
                    traceNumber = 7;
                    break;
                case WhichTrace.Trace8:
                    traceNumber = 8;
                    break;
                case WhichTrace.Trace1:
                default:
                    traceNumber = 1;
                    break;
            }

            ISaveRecallService srService = InstrumentServiceProvider.GetService<ISaveRecallService>();
            
            // The name is joined to the service's default trace directory; Path.Combine returns
            // fileName alone when it is already rooted.
            string fullFileName = Path.Combine(srService.GetDataDefaultDirectory(dataType, null), fileName);
            // The path is passed by reference, but any change the service makes to it is not
            // returned to the caller.
            srService.DoExportDataToFile(ref fullFileName, dataType, traceNumber);
        }

        /// <summary>
        /// import limit lines from the specified file
        /// </summary>
        /// <param name="limit">which limit. Enum ADemodEnum</param>
        /// <param name="fileName">file path to import</param>
        public void ImportLimit(WhichLimit limit, string fileName)
        {
            // Limits are imported only while the current measurement's SCPI name is "FM"; any
            // other measurement posts a settings-conflict error instead.
            if (CurrentMeasurement.ScpiName == "FM")
            {
                DataContainerType dataType = DataContainerType.Limit;
                ISaveRecallService srService = InstrumentServiceProvider.GetService<ISaveRecallService>();

                if (srService != null)
                {
                    // The file is looked up under the user's Personal folder in
                    // ADEMOD\data\limits; a rooted fileName replaces that directory.
                    string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        Path.Combine("ADEMOD\\data","limits"));
                    fileName = Path.Combine(directory, fileName);
                    // The limit enum is passed as its integer value.
                    srService.DoImportDataFromFile(fileName, dataType, (int)limit);
                }

            }
            else
            {
                IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();
                messageService.PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.ExecutionError_SettingsConflict, CommonResources.StateIsDefaultedToCurrentlyOffButItCanNotBeSetWhileInMode);
            }
        }

        /// <summary>
        /// Called to do run measurement.
        /// </summary>
        protected override void DoStart()
        {
            // Clear the fixed external gain value parameters
            IRelativeAmplitudeParameter ExtGainPreampDbDataObject = DataDictionary["ExtGainPreampDb"] as IRelativeAmplitudeParameter;
            // Of the external gain values, only the preamp gain is enabled; the MS, BTS and both
            // loss entries are disabled, and any entry missing from the dictionary is skipped.
            if (ExtGainPreampDbDataObject != null)
            {
                ExtGainPreampDbDataObject.Enabled = true;
            }

            IRelativeAmplitudeParameter ExtGainMsDbDataObject = DataDictionary["ExtGainMsDb"] as IRelativeAmplitudeParameter;
            if (ExtGainMsDbDataObject != null)
            {
                ExtGainMsDbDataObject.Enabled = false;
            }

            IRelativeAmplitudeParameter ExtGainBtsDbDataObject = DataDictionary["ExtGainBtsDb"] as IRelativeAmplitudeParameter;
            if (ExtGainBtsDbDataObject != null )
            {
                ExtGainBtsDbDataObject.Enabled = false;
            }

            IRelativeAmplitudeParameter ExtGainMsLossDbDataObject = DataDictionary["ExtGainMsLossDb"] as IRelativeAmplitudeParameter;
            if (ExtGainMsLossDbDataObject != null)
            {
                ExtGainMsLossDbDataObject.Enabled = false;
            }

            IRelativeAmplitudeParameter ExtGainBtsLossDbDataObject = DataDictionary["ExtGainBtsLossDb"] as IRelativeAmplitudeParameter;
            if (ExtGainBtsLossDbDataObject != null)
            {
                ExtGainBtsLossDbDataObject.Enabled = false;
            }

            // Preamp is selected both in the dictionary enum and in this application's own
            // selection parameter.
            IEnumParameter ExtGainEnumDataObject = DataDictionary["ExtGainEnum"] as IEnumParameter;
            if (ExtGainEnumDataObject != null)
            {
                ExtGainEnumDataObject.Value = ExtGain.Preamp;
            }
            m_extGainValueSelect.Value = ExtGain.Preamp;

            IEnumParameter microMeasPathDataObject = DataDictionary["Microwave Path Control"] as IEnumParameter;
            if (microMeasPathDataObject != null)
            {
                // The microwave path is returned to Automatic on every start.
                microMeasPathDataObject.Value = MicrowavePathEnum.Automatic;
            }

            // If electrical attenuator is not available, disable the state
            // If it's available, enable it
            bool isElectricalAttenuatorAvailable = (bool) m_platformDBItems["Electrical Atten"];
            // The platform "Electrical Atten" entry is unboxed as bool above; a missing entry
            // throws there.
            IBooleanParameter elecAttenState = DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State");
            IRelativeAmplitudeParameter elecAtten = DataDictionary.SafeGet<IRelativeAmplitudeParameter>("Electrical Atten");
            // Hardware without an electrical attenuator: each parameter is enabled if needed, set
            // (state off, value 0.0), and only then disabled with a not-applicable message.
            if (!isElectricalAttenuatorAvailable)
            {
                if (!elecAttenState.Enabled)
                    elecAttenState.Enabled = true;
                elecAttenState.Value = false;
                elecAttenState.Enabled = false;
                if (!elecAtten.Enabled)
                    elecAtten.Enabled = true;
                elecAtten.Value = 0.0;
                elecAtten.Enabled = false;
                elecAttenState.DisabledErrorMessage = ApplicationResourceHelper.GetEnglishMessage(CommonResources.BooleanParameterIsNotApplicableToCurrentSetup);
                elecAtten.DisabledErrorMessage = ApplicationResourceHelper.GetEnglishMessage(CommonResources.BooleanParameterIsNotApplicableToCurrentSetup);
            }
            else
            {
                // Hardware with an electrical attenuator: the state is turned on at every start
                // and the attenuator is enabled with its value left as it was.
                if (!elecAttenState.Enabled)
                    elecAttenState.Enabled = true;
                elecAttenState.Value = true;
                if (!elecAtten.Enabled)
                    elecAtten.Enabled = true;
            }

            // A preamp counts as present only when its maximum frequency is not 0.0; for example
            // 0.0 disables both the preamp and its band with a not-applicable message.
            double PreampMaxFreq = (double) m_platformDBItems["PreampMaxFreq"];
            bool isPreampAvailable = (PreampMaxFreq != 0.0);
            IBooleanParameter preamp = DataDictionary.SafeGet<IBooleanParameter>("Internal Preamp");
            IEnumParameter preampBand = DataDictionary.SafeGet<IEnumParameter>("Internal Preamp Band");
            if (!isPreampAvailable)
            {
                preamp.Enabled = false;
                preampBand.Enabled = false;
                preamp.DisabledErrorMessage = ApplicationResourceHelper.GetEnglishMessage(CommonResources.BooleanParameterIsNotApplicableToCurrentSetup);
                preampBand.DisabledErrorMessage = ApplicationResourceHelper.GetEnglishMessage(CommonResources.BooleanParameterIsNotApplicableToCurrentSetup);
            }
            else
            {
                // Enable the preamp only if ea atten is OFF
                if (!elecAttenState.Value) 
                    preamp.Enabled = true;
                preamp.DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.BooleanParameterIsNotApplicableWhenElectricalAttenuatorIsOff);
                preampBand.DisabledErrorMessage = ApplicationResourceHelper.GetMessage(CommonResources.BooleanParameterIsNotApplicableWhenElectricalAttenuatorIsOff);
            }

            // Parameters are coupled after all the changes above and before the base start runs
            // the measurement.
            base.CoupleParameters();
            base.DoStart();
        }

        /// <summary>
        /// Delegate function for runAutoscale
        /// </summary>
        protected void RunAutoScale()
        {
            ((ADemodMeasurement)CurrentMeasurement).RunAutoScale();
        }

        /// <summary>
        /// Signature used for the autoscale callback that is assigned to RunAutoScale in
        /// Initialize.
        /// </summary>
        private delegate void VoidDelegate();
        #endregion
    }
}
