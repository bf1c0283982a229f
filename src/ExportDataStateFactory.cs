/*
 * Creates three enum parameters that choose which trace to export, each starting at its enum's
 * zero value. Only ExportTraceType is bound to a SCPI command. The other two get a key but no
 * command and no SaveRecallType here.
 */
namespace Agilent.SA.ADemod 
{
    using Keysight.SA.Data;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Application;
    using Agilent.SA.Measurements.ADemod;
    using Agilent.Sa.System;


    /// <summary>
    /// Holds the settings used to export trace data.
    /// </summary>
    internal class ExportDataStateFactory : StateFactoryBase
    {
        #region Constructor

        /// <summary>
        /// Constructor will initialize the States that are owned by the Rules of the measurement.
        /// </summary>
        public ExportDataStateFactory(IDataDictionary data) : base("ExportDataStateFactory")
        {
            m_trace = new EnumParameter<MarkerTrace>(true);
            m_trace.Key = "ExportDataTrace";
            // default(MarkerTrace) is the enum's zero value, so both Value and DefaultValue start
            // at whichever MarkerTrace member equals 0.
            m_trace.Value = default(MarkerTrace);
            m_trace.DefaultValue = default(MarkerTrace);

            m_exportTraceType = new EnumParameter<MarkerTrace>(true);
            m_exportTraceType.Key = "ExportTraceType";
            m_exportTraceType.Value = default(MarkerTrace);
            m_exportTraceType.DefaultValue = default(MarkerTrace);
            SetScpiCommand(m_exportTraceType, ":DIAGnostic:ATRA");

            // This parameter is built over MarkerTrace_Stereo, a different enum type from the two
            // above, so its choices are not interchangeable with theirs.
            m_exportTraceType_Stereo = new EnumParameter<MarkerTrace_Stereo>(true);
            m_exportTraceType_Stereo.Key = "ExportTraceType_Stereo";
            m_exportTraceType_Stereo.Value = default(MarkerTrace_Stereo);
            m_exportTraceType_Stereo.DefaultValue = default(MarkerTrace_Stereo);


        }


        #endregion Constructor
        private IEnumParameter m_trace;
        private IEnumParameter m_exportTraceType;
        private IEnumParameter m_exportTraceType_Stereo;
    }
}
