/*
 * Builds the soft-key panel that picks which trace type is exported, held in the "ExportTraceType"
 * enum parameter from the data dictionary. The constructor creates eight keys, groups them in one
 * one-of-N list bound to that parameter, and adds them to the panel. The six first-page keys are
 * always added; RF Envelope and Demod Raw go on a second page only when the current measurement is
 * named "FM" and the AFP option is licensed, and OnActivated re-applies that test to their
 * visibility each time the panel becomes active.
 */
using System;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.Common;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.ADemod;

namespace Agilent.SA.ADemod
{
    public class ADemodExportTracePanelInfo : SoftPanelInfo
    {
        private IDataDictionary m_data;
        private IApplication m_app;
        /// <summary>
        /// The export trace type parameter that the one-of-N list built in the constructor is bound
        /// to.
        /// </summary>
        private Keysight.SA.Data.IEnumParameter m_traceType;
        /// <summary>
        /// Keys in their fixed order: page one holds RF Spectrum through AF Spectrum at positions 0
        /// to 5, page two holds RF Envelope and Demod Raw at positions 0 and 1. The selection list
        /// and BindHelpContext use this same order.
        /// </summary>
        private IOneOfNSelectionSoftKeyInfo m_RfSpectrumBtn;
        private IOneOfNSelectionSoftKeyInfo m_DemodBtn;
        private IOneOfNSelectionSoftKeyInfo m_DemodAvgBtn;
        private IOneOfNSelectionSoftKeyInfo m_DemodMaxBtn;
        private IOneOfNSelectionSoftKeyInfo m_DemodMinBtn;
        private IOneOfNSelectionSoftKeyInfo m_AfSpectrumBtn;
        private IOneOfNSelectionSoftKeyInfo m_RfEnvelopeBtn;
        private IOneOfNSelectionSoftKeyInfo m_DemodRawBtn;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ADemodExportTracePanelInfo(IDataDictionary data, object[] args)
            : base(data, args)
        {
            m_data = data;
            // m_app is set only when args[0] is an IApplication, otherwise it stays null; the FM
            // test below and OnActivated both read its CurrentMeasurement.
            if ((args != null) && (args.Length > 0) && (args[0] != null))
                m_app = args[0] as IApplication;

            // The explicit cast throws InvalidCastException if the stored object is not an
            // IEnumParameter, while a null result passes through unchanged.
            m_traceType = (Keysight.SA.Data.IEnumParameter)m_data.SafeGet("ExportTraceType");

            // The keys must exist before the list on the next line captures them, or the list
            // would hold null entries.
            InitializePanel1();
            InitializePanel2();

            OneOfNInfoList oneOfNBtnList = new OneOfNInfoList(new IOneOfNSelectionInfo[] { m_RfSpectrumBtn,
                m_DemodBtn, m_DemodAvgBtn, m_DemodMaxBtn, m_DemodMinBtn, m_AfSpectrumBtn, m_RfEnvelopeBtn, m_DemodRawBtn});

            // Binding the whole list to one parameter ties the eight keys together as a single
            // choice of trace type.
            oneOfNBtnList.BindParameter = m_traceType;
            this.OneOfNInfoListCollection.Add(oneOfNBtnList);

            this.Add(m_RfSpectrumBtn);
            this.Add(m_DemodBtn);
            this.Add(m_DemodAvgBtn);
            this.Add(m_DemodMaxBtn);
            this.Add(m_DemodMinBtn);
            this.Add(m_AfSpectrumBtn);
            // The test is made once here, so the page break and the two page-two keys exist only
            // if the panel was built while FM was current and the option licensed.
            if (m_app.CurrentMeasurement.Name == "FM" && LicenseUtils.IsOptionAFPLicensed)
            {
                this.AddPageBreak();
                this.Add(m_RfEnvelopeBtn);
                this.Add(m_DemodRawBtn);
            }

            // Help ID for the panel as a whole; per-key IDs come from BindHelpContext.
            this.HelpContext = 27232;
            // Subscribing here makes OnActivated run on every activation, not only at
            // construction.
            ActiveContext += new EventHandler(OnActivated);

            if ((args != null) && (args.Length > 1) && (args[1] != null))
            {
                // args[1], if it is an EventHandler, is raised with this panel as sender once
                // every key has been created and bound.
                EventHandler onCreated = args[1] as EventHandler;
                if(onCreated != null)
                    onCreated(this, EventArgs.Empty);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            // The base class is disposed whether or not disposing is true.
            base.Dispose( disposing );
        }

        private void InitializePanel1()
        {
            m_RfSpectrumBtn = SoftKeyInfoFactory.CreateInstance(m_RfSpectrumBtn);
            m_RfSpectrumBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_RfSpectrumBtn.LabelText1 = "RF Spectrum";
            m_RfSpectrumBtn.ButtonData = MarkerTrace.RfSpectrum;
            m_RfSpectrumBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RfSpectrumBtn.Position = 0;

            m_DemodBtn = SoftKeyInfoFactory.CreateInstance(m_DemodBtn);
            m_DemodBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_DemodBtn.LabelText1 = "Demod";
            m_DemodBtn.ButtonData = MarkerTrace.Demod;
            m_DemodBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DemodBtn.Position = 1;

            m_DemodAvgBtn = SoftKeyInfoFactory.CreateInstance(m_DemodAvgBtn);
            m_DemodAvgBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_DemodAvgBtn.LabelText1 = "Demod Avg";
            m_DemodAvgBtn.ButtonData = MarkerTrace.DemodAvg;
            m_DemodAvgBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DemodAvgBtn.Position = 2;
            
            m_DemodMaxBtn = SoftKeyInfoFactory.CreateInstance(m_DemodMaxBtn);
            m_DemodMaxBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_DemodMaxBtn.LabelText1 = "Demod Max";
            m_DemodMaxBtn.ButtonData = MarkerTrace.DemodMax;
            m_DemodMaxBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DemodMaxBtn.Position = 3;
         
            m_DemodMinBtn = SoftKeyInfoFactory.CreateInstance(m_DemodMinBtn);
            m_DemodMinBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_DemodMinBtn.LabelText1 = "Demod Min";
            m_DemodMinBtn.ButtonData = MarkerTrace.DemodMin;
            m_DemodMinBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DemodMinBtn.Position = 4;

            m_AfSpectrumBtn = SoftKeyInfoFactory.CreateInstance(m_AfSpectrumBtn);
            m_AfSpectrumBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_AfSpectrumBtn.LabelText1 = "AF Spectrum";
            m_AfSpectrumBtn.ButtonData = MarkerTrace.AFSpectrum;
            m_AfSpectrumBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_AfSpectrumBtn.Position = 5;
        }

        private void InitializePanel2()
        {
            //Page 2
            m_RfEnvelopeBtn = SoftKeyInfoFactory.CreateInstance(m_RfEnvelopeBtn);
            m_RfEnvelopeBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_RfEnvelopeBtn.LabelText1 = "RF Envelope";
            m_RfEnvelopeBtn.ButtonData = MarkerTrace.RfEnvelope;
            m_RfEnvelopeBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RfEnvelopeBtn.Position = 0;

            m_DemodRawBtn = SoftKeyInfoFactory.CreateInstance(m_DemodRawBtn);
            m_DemodRawBtn.ButtonStyle = ImmediateActionStyle.UnmodeWithGear;
            m_DemodRawBtn.LabelText1 = "Demod Raw";
            m_DemodRawBtn.ButtonData = MarkerTrace.DemodRaw;
            m_DemodRawBtn.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_DemodRawBtn.Position = 1;
        }

        private void OnActivated(object sender, EventArgs ea)            
        {            
            // Same condition as in the constructor, re-checked on each activation because the
            // current measurement can differ from the one seen at construction.
            if(m_app.CurrentMeasurement.Name == "FM" && LicenseUtils.IsOptionAFPLicensed)
            {                
                m_RfEnvelopeBtn.Visible = true;
                m_DemodRawBtn.Visible = true;
            }            
            else
            {   
                m_RfEnvelopeBtn.Visible = false;
                m_DemodRawBtn.Visible = false;
            }                                
        }

        /// <summary>
        /// Updates the Help System IDs based upon array of ids
        /// </summary>
        public virtual void BindHelpContext(int[] ids)
        {
            // A null array, or one with fewer than eight entries, leaves every key's help ID
            // unchanged. Otherwise only the first eight entries are used.
            if( (ids != null) && (ids.Length >= 8) )
            {
                // Order matches the one-of-N list, so for ids {10, 11, 12, 13, 14, 15, 16, 17} RF
                // Spectrum gets 10 and Demod Raw gets 17. The page-two keys get IDs even when they
                // were never added to the panel.
                ISoftKeyInfo[] infos = new ISoftKeyInfo[]
                { 
                    m_RfSpectrumBtn,
                    m_DemodBtn,
                    m_DemodAvgBtn,
                    m_DemodMaxBtn,
                    m_DemodMinBtn,
                    m_AfSpectrumBtn,
                    m_RfEnvelopeBtn,
                    m_DemodRawBtn
                };

                int index = 0;
                foreach (ISoftKeyInfo info in infos)
                {
                    // index advances once per key and stops at 8, so entries past ids[7] are
                    // ignored.
                    info.HelpContext = ids[index++];
                }
            }
        }
    }
}
