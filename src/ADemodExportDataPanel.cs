/*
 * Provides the Save As panel for analog demodulation data, which adds a Trace choice to the base
 * export panel. Clicking Trace selects the Citi file type. Each paint points the Trace button at
 * the mono or stereo trace selection panel, chosen by whether the current measurement is named
 * "FMSTereo", and refreshes its label. Save As exports TraceData at index 0, or Citi at the index
 * from GetIndexOfTrace, and then steps back to the previous soft panel. GetIndexOfTrace and
 * GetSelectedTraceName read the same export trace parameter, and their cases must stay in step so
 * the label matches the exported trace.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Agilent.SA.Types;
using Agilent.SA.Measurements.Commands;
using Agilent.SA.Instrument.Shared;

using Agilent.SA.Measurements;
using Agilent.SA.Measurements.ADemod;
using Keysight.SA.Data;

namespace Agilent.SA.ADemod
{
    /// <summary>
    /// Export panel specialised for demod traces. The Citi container index and the button label
    /// both come from the export trace parameter in the data dictionary.
    /// </summary>
    public class ADemodExportDataPanel : SoappExportPanel
    {
        /// <summary>
        /// Choosing this button sets the Citi export type, and its supplemental text shows the
        /// currently selected trace name.
        /// </summary>
        private OneOfNSelectionBranchButton m_TraceBtn;

        /// <summary>
        /// Used on every paint, help binding and index lookup to read the current measurement name,
        /// which selects the mono or stereo parameter set.
        /// </summary>
        private IApplication m_app;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ADemodExportDataPanel(IDataDictionary data, IApplication application)
            : base(data, application)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // m_data is the dictionary that GetIndexOfTrace and GetSelectedTraceName query for
            // "ExportTraceType" or "ExportTraceType_Stereo".
            m_data = data;
            m_app = application;

            // Adjust special buttons for ADemod panel
            m_ampcorSelectBranchBtn.Enabled = false;
            // The amplitude correction branch is both disabled and hidden, so it can be neither
            // seen nor used on this panel.
            m_ampcorSelectBranchBtn.Visible = false;
            // Puts the Trace button into the base panel's m_oneOfNList next to its other choices.
            m_oneOfNList.Add(m_TraceBtn);

            HelpContext = 27231;	// export data panel
            m_measResultBtn.HelpContext = 27233;		// measurement result
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //***********************************************************************************************
        #region Designer Initialization

        private void InitializeComponent()
        {
            this.m_TraceBtn = new OneOfNSelectionBranchButton();
            this.SuspendLayout();
            // 
            // m_TraceBtn
            // 
            this.m_TraceBtn.BoolEnabled = false;
            this.m_TraceBtn.BoolValue = false;
            this.m_TraceBtn.BranchContextInfo = null;
            this.m_TraceBtn.ButtonStyle = BranchStyle.Indirect;
            this.m_TraceBtn.DataEnabled = false;
            this.m_TraceBtn.DataText = "DataText";
            this.m_TraceBtn.EnumEnabled = false;
            this.m_TraceBtn.EnumValue = null;
            this.m_TraceBtn.HelpContext = -1;
            this.m_TraceBtn.Hint = "";
            this.m_TraceBtn.IndirectText = "[Indirect PB]";
            this.m_TraceBtn.KeyState = SoftKeyStates.Normal;
            this.m_TraceBtn.LabelText1 = "Trace";
            this.m_TraceBtn.Location = new System.Drawing.Point(1, 135);
            this.m_TraceBtn.Name = "m_TraceBtn";
            this.m_TraceBtn.Position = SoftKeyPosition.NorthElevenOClock;
            this.m_TraceBtn.SelectedBooleanParameter = null;
            this.m_TraceBtn.SelectedDataParameter = null;
            this.m_TraceBtn.SelectedEnumParameter = null;
            this.m_TraceBtn.SelectedKeyState = false;
            this.m_TraceBtn.Size = new System.Drawing.Size(153, 81);
            this.m_TraceBtn.SupplementalText = "RF Spectrum";
            this.m_TraceBtn.SupplementalText2 = "(Supplemental2)";
            this.m_TraceBtn.TabIndex = 6;
            this.m_TraceBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_TraceBtn.UserEnabled = false;
            this.m_TraceBtn.Click += new System.EventHandler(this.m_TraceBtn_Click);
            // 
            // ADemodExportDataPanel
            // 
            this.Controls.Add(this.m_TraceBtn);
            this.Name = "ADemodExportDataPanel";
            this.Size = new System.Drawing.Size(156, 719);
            this.Controls.SetChildIndex(this.m_TraceBtn, 0);
            this.Controls.SetChildIndex(this.m_selectedButton, 0);
            this.Controls.SetChildIndex(this.m_saveAs, 0);
            this.Controls.SetChildIndex(this.m_measResultBtn, 0);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// The branch target is rebuilt on every paint, so after switching between FMSTereo and
        /// another measurement the Trace button opens the matching selection panel. Clearing
        /// BranchContext first leaves the freshly assigned BranchContextInfo as the only target.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (m_app.CurrentMeasurement.Name != "FMSTereo")
            {
                m_TraceBtn.BranchContext = null;
                // The mono selection panel receives the application and the creation callback. The
                // stereo branch below passes only the callback.
                m_TraceBtn.BranchContextInfo = new SoftPanelActivationInfo(typeof(ADemodExportTracePanelInfo), new object[] { m_app, new EventHandler(OnExportTracePanelCreated) });

                // Refreshing the label on each paint keeps it in line with the trace chosen in the
                // selection panel.
                m_TraceBtn.SupplementalText = GetSelectedTraceName();
            }
            else
            {
                m_TraceBtn.BranchContext = null;
                m_TraceBtn.BranchContextInfo = new SoftPanelActivationInfo(typeof(ADemodExportTracePanelInfo_Stereo), new object[] { new EventHandler(OnExportTracePanelCreated) });

                m_TraceBtn.SupplementalText = GetSelectedTraceName();
            }
        }

        /// <summary>
        /// With no save/recall service nothing is exported, yet the panel still navigates back.
        /// TraceData always uses container index 0, while Citi uses the trace index. Any other
        /// m_dataFileType exports nothing.
        /// </summary>
        protected override void OnClickSaveAs(object sender, System.EventArgs e)
        {
            if (m_saveRecallService != null)
            {
                if (m_dataFileType == DataFileType.TraceData)
                {
                    m_saveRecallService.ExportAsDataToFile(DataContainerType.TraceData, 0);
                }
                else if (m_dataFileType == DataFileType.Citi)
                {
                    int index = GetIndexOfTrace();
                    m_saveRecallService.ExportAsDataToFile(DataContainerType.Citi, index);
                }
            }

            //// Use the soft panel parent control to go back to the previous panel.  This
            //// control extends our history back when the recall panel is activated and
            //// pops back to the soft panel at the bottom of the stack when the previous
            //// panel is activated.
            SoftPanelContainer container = ParentControl as SoftPanelContainer;
            // Navigation back happens only when this panel is hosted in a SoftPanelContainer.
            if (container != null)
            { container.Previous(); }
        }

        /// <summary>
        /// This only records the choice. Nothing is written until Save As calls OnClickSaveAs,
        /// which reads m_dataFileType.
        /// </summary>
        private void m_TraceBtn_Click(object sender, EventArgs e)
        {
            m_dataFileType = DataFileType.Citi;
            m_selectedButton = m_TraceBtn;

            // Citi file
        }

        /// <summary>
        /// Maps the selected export trace to the Citi container index. Index 1 is the default for
        /// any value not listed, which GetSelectedTraceName shows as RF Spectrum. For example,
        /// DemodAvg gives 3 and Stereo_Demod gives 12.
        /// </summary>
        private int GetIndexOfTrace()
        {
            int nIndex = 0;

            // Mono and stereo share indices 2 to 5 for the four Demod traces and 6 for their
            // spectrum. After that, stereo runs in groups of five (Demod, Avg, Max, Min,
            // Spectrum): Mono 7 to 11, Stereo 12 to 16, Left 17 to 21 and Right 22 to 26. For
            // example, Right_SA gives 26 and Left_Demod_Max gives 19.
            if (m_app.CurrentMeasurement.Name != "FMSTereo")
            {
                // The SafeGet result is cast straight to IEnumParameter, and its Value is cast to
                // the mono MarkerTrace enum.
                IEnumParameter expTraceType = (IEnumParameter)m_data.SafeGet("ExportTraceType");

                switch ((MarkerTrace)expTraceType.Value)
                {
                    case (MarkerTrace.Demod):
                        nIndex = 2;
                        break;
                    case (MarkerTrace.DemodAvg):
                        nIndex = 3;
                        break;
                    case (MarkerTrace.DemodMax):
                        nIndex = 4;
                        break;
                    case (MarkerTrace.DemodMin):
                        nIndex = 5;
                        break;
                    case (MarkerTrace.AFSpectrum):
                        nIndex = 6;
                        break;
                    case (MarkerTrace.RfEnvelope):
                        nIndex = 7;
                        break;
                    case (MarkerTrace.DemodRaw):
                        nIndex = 8;
                        break;
                    default:
                        nIndex = 1;
                        break;
                }
            }
            else
            {
                // Stereo keeps its selection in a separate parameter with its own enum, so a mono
                // selection never carries over here.
                IEnumParameter expTraceType = (IEnumParameter)m_data.SafeGet("ExportTraceType_Stereo");

                switch ((MarkerTrace_Stereo)expTraceType.Value)
                {
                    case (MarkerTrace_Stereo.Demod):
                        nIndex = 2;
                        break;
                    case (MarkerTrace_Stereo.DemodAvg):
                        nIndex = 3;
                        break;
                    case (MarkerTrace_Stereo.DemodMax):
                        nIndex = 4;
                        break;
                    case (MarkerTrace_Stereo.DemodMin):
                        nIndex = 5;
                        break;
                    case (MarkerTrace_Stereo.SpecAnSpectrum):
                        nIndex = 6;
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod):
                        nIndex = 7;
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod_Avg):
                        nIndex = 8;
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod_Max):
                        nIndex = 9;
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod_Min):
                        nIndex = 10;
                        break;
                    case (MarkerTrace_Stereo.Mono_SA):
                        nIndex = 11;
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod):
                        nIndex = 12;
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod_Avg):
                        nIndex = 13;
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod_Max):
                        nIndex = 14;
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod_Min):
                        nIndex = 15;
                        break;
                    case (MarkerTrace_Stereo.Stereo_SA):
                        nIndex = 16;
                        break;
                    case (MarkerTrace_Stereo.Left_Demod):
                        nIndex = 17;
                        break;
                    case (MarkerTrace_Stereo.Left_Demod_Avg):
                        nIndex = 18;
                        break;
                    case (MarkerTrace_Stereo.Left_Demod_Max):
                        nIndex = 19;
                        break;
                    case (MarkerTrace_Stereo.Left_Demod_Min):
                        nIndex = 20;
                        break;
                    case (MarkerTrace_Stereo.Left_SA):
                        nIndex = 21;
                        break;
                    case (MarkerTrace_Stereo.Right_Demod):
                        nIndex = 22;
                        break;
                    case (MarkerTrace_Stereo.Right_Demod_Avg):
                        nIndex = 23;
                        break;
                    case (MarkerTrace_Stereo.Right_Demod_Max):
                        nIndex = 24;
                        break;
                    case (MarkerTrace_Stereo.Right_Demod_Min):
                        nIndex = 25;
                        break;
                    case (MarkerTrace_Stereo.Right_SA):
                        nIndex = 26;
                        break;
                    default:
                        nIndex = 1;
                        break;
                }
            }

            // Every path assigns nIndex in a switch, so the result is always between 1 and 26 and
            // never the 0 used for TraceData.
            return nIndex;
        }
        /// <summary>
        /// Invoked when a trace selection panel is created, it binds a help context array of the
        /// size that panel expects: 8 entries for mono and 32 for stereo. Within each array every
        /// entry carries the same help id.
        /// </summary>
        private void OnExportTracePanelCreated(object sender, EventArgs e)
        {
            if (m_app.CurrentMeasurement.Name != "FMSTereo")
            {
                int[] helpData = new int[8] { 27232, 27232, 27232, 27232, 27232, 27232, 27232, 27232 };//Export trace panel
                // If the sender is not the expected panel info type, the `as` cast yields null and
                // no help is bound.
                ADemodExportTracePanelInfo etpi = (sender as ADemodExportTracePanelInfo);
                if (etpi != null)
                    etpi.BindHelpContext(helpData);
            }
            else
            {
                int[] helpData = new int[32] { 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297,
                                                27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297, 27297 };//Export trace panel
                // The stereo panel info type is distinct from the mono one, so each branch casts
                // to its own type.
                ADemodExportTracePanelInfo_Stereo etpi = (sender as ADemodExportTracePanelInfo_Stereo);
                if (etpi != null)
                    etpi.BindHelpContext(helpData);
            }
        }

        /// <summary>
        /// Produces the Trace button label from the same parameter and cases as GetIndexOfTrace.
        /// Any unlisted value falls to "RF Spectrum", matching index 1. For example, AFSpectrum
        /// reads "AF Spectrum" and exports at index 6.
        /// </summary>
        private string GetSelectedTraceName()
        {
            string sTemp = "";
            if (m_app.CurrentMeasurement.Name != "FMSTereo")
            {
                IEnumParameter expTraceType = (IEnumParameter)m_data.SafeGet("ExportTraceType");

                switch ((MarkerTrace)expTraceType.Value)
                {
                    case (MarkerTrace.Demod):
                        sTemp = "Demod";
                        break;
                    case (MarkerTrace.DemodAvg):
                        sTemp = "Demod Avg";
                        break;
                    case (MarkerTrace.DemodMax):
                        sTemp = "Demod Max";
                        break;
                    case (MarkerTrace.DemodMin):
                        sTemp = "Demod Min";
                        break;
                    case (MarkerTrace.AFSpectrum):
                        sTemp = "AF Spectrum";
                        break;
                    case (MarkerTrace.RfEnvelope):
                        sTemp = "RF Envelope";
                        break;
                    case (MarkerTrace.DemodRaw):
                        sTemp = "Demod Raw";
                        break;
                    default:
                        sTemp = "RF Spectrum";
                        break;
                }
            }
            else
            {
                IEnumParameter expTraceType = (IEnumParameter)m_data.SafeGet("ExportTraceType_Stereo");

                // The first five stereo cases carry an "MPX" prefix, while the later groups name
                // their channel. For example, Stereo_SA reads "Stereo Spectrum" and exports at
                // index 16.
                switch ((MarkerTrace_Stereo)expTraceType.Value)
                {
                    case (MarkerTrace_Stereo.Demod):
                        sTemp = "MPX Demod";
                        break;
                    case (MarkerTrace_Stereo.DemodAvg):
                        sTemp = "MPX Demod Avg";
                        break;
                    case (MarkerTrace_Stereo.DemodMax):
                        sTemp = "MPX Demod Max";
                        break;
                    case (MarkerTrace_Stereo.DemodMin):
                        sTemp = "MPX Demod Min";
                        break;
                    case (MarkerTrace_Stereo.SpecAnSpectrum):
                        sTemp = "MPX Spectrum";
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod):
                        sTemp = "Mono Demod";
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod_Avg):
                        sTemp = "Mono Demod Avg";
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod_Max):
                        sTemp = "Mono Demod Max";
                        break;
                    case (MarkerTrace_Stereo.Mono_Demod_Min):
                        sTemp = "Mono Demod Min";
                        break;
                    case (MarkerTrace_Stereo.Mono_SA):
                        sTemp = "Mono Spectrum";
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod):
                        sTemp = "Stereo Demod";
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod_Avg):
                        sTemp = "Stereo Demod Avg";
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod_Max):
                        sTemp = "Stereo Demod Max";
                        break;
                    case (MarkerTrace_Stereo.Stereo_Demod_Min):
                        sTemp = "Stereo Demod Min";
                        break;
                    case (MarkerTrace_Stereo.Stereo_SA):
                        sTemp = "Stereo Spectrum";
                        break;
                    case (MarkerTrace_Stereo.Left_Demod):
                        sTemp = "Left Demod";
                        break;
                    case (MarkerTrace_Stereo.Left_Demod_Avg):
                        sTemp = "Left Demod Avg";
                        break;
                    case (MarkerTrace_Stereo.Left_Demod_Max):
                        sTemp = "Left Demod Max";
                        break;
                    case (MarkerTrace_Stereo.Left_Demod_Min):
                        sTemp = "Left Demod Min";
                        break;
                    case (MarkerTrace_Stereo.Left_SA):
                        sTemp = "Left Spectrum";
                        break;
                    case (MarkerTrace_Stereo.Right_Demod):
                        sTemp = "Right Demod";
                        break;
                    case (MarkerTrace_Stereo.Right_Demod_Avg):
                        sTemp = "Right Demod Avg";
                        break;
                    case (MarkerTrace_Stereo.Right_Demod_Max):
                        sTemp = "Right Demod Max";
                        break;
                    case (MarkerTrace_Stereo.Right_Demod_Min):
                        sTemp = "Right Demod Min";
                        break;
                    case (MarkerTrace_Stereo.Right_SA):
                        sTemp = "Right Spectrum";
                        break;
                    default:
                        sTemp = "RF Spectrum";
                        break;
                }
            }

            // Always returns a non-empty label, because every case, including the default, assigns
            // one.
            return sTemp;
        }
        #endregion
    }
}
