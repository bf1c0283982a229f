/*
 * Builds the measurement's diagnostic and service parameters in one constructor. Each one is
 * created, given a key, a default and a matching starting value, and marked SavedState for save
 * and recall. Each is then bound to a SCPI command string through SetScpiCommand. Nothing in this
 * class reads or changes them after construction.
 */
namespace Agilent.SA.ADemod 
{
    using Keysight.SA.Data;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Application;
    using Agilent.Sa.System;


    /// <summary>
    /// Holds the diagnostic and service settings of the measurement.
    /// </summary>
    internal class DiagStateFactory : StateFactoryBase
    {
        #region Constructor

        /// <summary>
        /// Constructor will initialize the States that are owned by the Rules of the measurement.
        /// </summary>
        public DiagStateFactory() : base("DiagStateFactory")
        {
            // Boolean parameter keyed "DiagDemodSim" under :DIAGnostic:SIM. It starts false, as do
            // the other boolean parameters here, so a fresh state has all these switches off.
            m_diagSim = new BooleanParameter();
            m_diagSim.Key = "DiagDemodSim";
            m_diagSim.DefaultValue = false;
            m_diagSim.Value = false;
            m_diagSim.SaveRecallType = SaveRecallType.SavedState;
            SetScpiCommand(m_diagSim, ":DIAGnostic:SIM");

            // Integer parameter nested under the SIM command tree, starting at 0.
            m_diagSimData = new IntParameter();
            m_diagSimData.Key = "DiagSimData";
            m_diagSimData.DefaultValue = 0;
            m_diagSimData.Value = 0;
            m_diagSimData.SaveRecallType = SaveRecallType.SavedState;
            SetScpiCommand(m_diagSimData, "DIAGnostic:SIM:DATA");

            // Double parameter one level deeper, under SIM:DATA with a GDELay suffix, starting at
            // 0.0.
            m_diagSimDataGroupDelayT = new DoubleParameter();
            m_diagSimDataGroupDelayT.Key = "DiagSimDataGroupDelayT";
            m_diagSimDataGroupDelayT.DefaultValue = 0.0;
            m_diagSimDataGroupDelayT.Value = 0.0;
            m_diagSimDataGroupDelayT.SaveRecallType = SaveRecallType.SavedState;
            SetScpiCommand(m_diagSimDataGroupDelayT, "DIAGnostic:SIM:DATA:GDELay");

            m_diagBebop = new BooleanParameter();
            m_diagBebop.Key = "DiagBebop";
            m_diagBebop.DefaultValue = false;
            m_diagBebop.Value = false;
            m_diagBebop.SaveRecallType = SaveRecallType.SavedState;
            SetScpiCommand(m_diagBebop, ":DIAGnostic:BEBop");

            m_diagSpeed = new BooleanParameter();
            m_diagSpeed.Key = "DiagSpeed";
            m_diagSpeed.DefaultValue = false;
            m_diagSpeed.Value = false;
            m_diagSpeed.SaveRecallType = SaveRecallType.SavedState;
            SetScpiCommand(m_diagSpeed, ":DIAGnostic:ADSPeed");

            // Unlike the others, this parameter sits under the SERVice tree. In SCPI notation the
            // bracketed [:PRODuction] node is optional, so the command is accepted with or without
            // it.
            m_disableArbSample = new BooleanParameter();
            m_disableArbSample.Key = "DisableArbitrarySample";
            m_disableArbSample.DefaultValue = false;
            m_disableArbSample.Value = false;
            m_disableArbSample.SaveRecallType = SaveRecallType.SavedState;
            SetScpiCommand(m_disableArbSample, ":SERVice[:PRODuction]:ADEMod:DISable:ARBSample");


        }


        #endregion Constructor
        /// <summary>
        /// The fields are typed by their parameter interfaces, and each is assigned exactly once,
        /// in the constructor.
        /// </summary>
        private IBooleanParameter m_diagSim;
        private IIntParameter m_diagSimData;
        private IDoubleParameter m_diagSimDataGroupDelayT;
        private IBooleanParameter m_diagBebop;
        private IBooleanParameter m_diagSpeed;
        private IBooleanParameter m_disableArbSample;
    }
}
