/*
 * Shows a panel of six exclusive buttons for picking which trace to export, and writes the choice
 * into the "ExportTraceType" enum parameter of the data dictionary given to the constructor. Each
 * button carries an id from 1 to 6. A click stores that id in SelectedButtonId, re-highlights the
 * buttons, writes the matching MarkerTrace value and then steps the parent container back to its
 * previous panel. SetTraceNum can hide the trailing buttons, and GetSelectedTraceName reads the
 * label of the selected button.
 */
using System;
using Agilent.SA.AppCommon;
using Agilent.SA.Measurements.ADemod;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.ADemod
{
    /// <summary>
    /// Summary description for ADemodExportTracePanel.
    /// </summary>
    public class ADemodExportTracePanel : Agilent.SA.AppCommon.SoftPanel
    {
        /// <summary>
        /// Looked up again from the data dictionary on every click rather than cached at
        /// construction.
        /// </summary>
        IEnumParameter m_traceType;
        private Agilent.SA.AppCommon.OneOfNSelectionButton m_RfSpectrumBtn;
        private Agilent.SA.AppCommon.OneOfNSelectionButton m_DemodBtn;
        private Agilent.SA.AppCommon.OneOfNSelectionButton m_DemodAvgBtn;
        private Agilent.SA.AppCommon.OneOfNSelectionButton m_DemodMaxBtn;
        private Agilent.SA.AppCommon.OneOfNSelectionButton m_DemodMinBtn;
        private Agilent.SA.AppCommon.OneOfNSelectionButton m_AfSpectrumBtn;

        private OneOfNButtonCollection m_oneOfNList;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Starts at 1, so RF Spectrum is highlighted until another id is chosen.
        /// </summary>
        private int m_selectedButton = 1;
        public event EventHandler ChangedEvent;

        public ADemodExportTracePanel(Agilent.SA.InstInterfaces.IDataDictionary data)
        {
            m_data = data;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Create a button group.
            m_oneOfNList = new OneOfNButtonCollection();


            // These ButtonData ids are the keys that the switches in OnClick and
            // GetSelectedTraceName match on, so a changed id must be changed there as well.
            m_oneOfNList.Add(m_RfSpectrumBtn);
            m_RfSpectrumBtn.ButtonData = 1;

            m_oneOfNList.Add(m_DemodBtn);
            m_DemodBtn.ButtonData = 2;

            m_oneOfNList.Add(m_DemodAvgBtn);
            m_DemodAvgBtn.ButtonData = 3;

            m_oneOfNList.Add(m_DemodMaxBtn);
            m_DemodMaxBtn.ButtonData = 4;

            m_oneOfNList.Add(m_DemodMinBtn);
            m_DemodMinBtn.ButtonData = 5;

            m_oneOfNList.Add(m_AfSpectrumBtn);
            m_AfSpectrumBtn.ButtonData = 6;

            OneOfNButtonList = m_oneOfNList;

            m_oneOfNList.SetOrder(1, 2, 3, 4, 5, 6);

            HelpContext = 27232;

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


        /// <summary>
        /// Stacks the six buttons at x = 1, 95 pixels apart (40, 135, ... 515). All of them start
        /// Inactive, and every Click is routed to OnClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_RfSpectrumBtn = new OneOfNSelectionButton();
            this.m_DemodBtn = new OneOfNSelectionButton();
            this.m_DemodAvgBtn = new OneOfNSelectionButton();
            this.m_DemodMaxBtn = new OneOfNSelectionButton();
            this.m_DemodMinBtn = new OneOfNSelectionButton();
            this.m_AfSpectrumBtn = new OneOfNSelectionButton();
            this.SuspendLayout();

            this.m_RfSpectrumBtn.BoolEnabled = false;
            this.m_RfSpectrumBtn.BoolValue = false;
            this.m_RfSpectrumBtn.BranchContextInfo = null;
            this.m_RfSpectrumBtn.DataEnabled = false;
            this.m_RfSpectrumBtn.DataText = "DataText";
            this.m_RfSpectrumBtn.EnumEnabled = false;
            this.m_RfSpectrumBtn.EnumValue = null;
            this.m_RfSpectrumBtn.HelpContext = -1;
            this.m_RfSpectrumBtn.Hint = "";
            this.m_RfSpectrumBtn.KeyState = SoftKeyStates.Inactive;
            this.m_RfSpectrumBtn.LabelText1 = "RF Spectrum";
            this.m_RfSpectrumBtn.Location = new System.Drawing.Point(1, 40);
            this.m_RfSpectrumBtn.Name = "m_RfSpectrumBtn";
            this.m_RfSpectrumBtn.SelectedBooleanParameter = null;
            this.m_RfSpectrumBtn.SelectedDataParameter = null;
            this.m_RfSpectrumBtn.SelectedEnumParameter = null;
            this.m_RfSpectrumBtn.SelectedKeyState = false;
            this.m_RfSpectrumBtn.SelectedStringParameter = null;
            this.m_RfSpectrumBtn.Size = new System.Drawing.Size(153, 81);
            this.m_RfSpectrumBtn.SupplementalText = "(Supplemental)";
            this.m_RfSpectrumBtn.SupplementalText2 = "(Supplemental2)";
            this.m_RfSpectrumBtn.TabIndex = 0;
            this.m_RfSpectrumBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_RfSpectrumBtn.UserEnabled = false;
            this.m_RfSpectrumBtn.Click += new System.EventHandler(this.OnClick);

            this.m_DemodBtn.BoolEnabled = false;
            this.m_DemodBtn.BoolValue = false;
            this.m_DemodBtn.BranchContextInfo = null;
            this.m_DemodBtn.DataEnabled = false;
            this.m_DemodBtn.DataText = "DataText";
            this.m_DemodBtn.EnumEnabled = false;
            this.m_DemodBtn.EnumValue = null;
            this.m_DemodBtn.HelpContext = -1;
            this.m_DemodBtn.Hint = "";
            this.m_DemodBtn.KeyState = SoftKeyStates.Inactive;
            this.m_DemodBtn.LabelText1 = "Demod";
            this.m_DemodBtn.Location = new System.Drawing.Point(1, 135);
            this.m_DemodBtn.Name = "m_DemodBtn";
            this.m_DemodBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.Posn2;
            this.m_DemodBtn.SelectedBooleanParameter = null;
            this.m_DemodBtn.SelectedDataParameter = null;
            this.m_DemodBtn.SelectedEnumParameter = null;
            this.m_DemodBtn.SelectedKeyState = false;
            this.m_DemodBtn.SelectedStringParameter = null;
            this.m_DemodBtn.Size = new System.Drawing.Size(153, 81);
            this.m_DemodBtn.SupplementalText = "(Supplemental)";
            this.m_DemodBtn.SupplementalText2 = "(Supplemental2)";
            this.m_DemodBtn.TabIndex = 1;
            this.m_DemodBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_DemodBtn.UserEnabled = false;
            this.m_DemodBtn.Click += new System.EventHandler(this.OnClick);

            this.m_DemodAvgBtn.BoolEnabled = false;
            this.m_DemodAvgBtn.BoolValue = false;
            this.m_DemodAvgBtn.BranchContextInfo = null;
            this.m_DemodAvgBtn.DataEnabled = false;
            this.m_DemodAvgBtn.DataText = "DataText";
            this.m_DemodAvgBtn.EnumEnabled = false;
            this.m_DemodAvgBtn.EnumValue = null;
            this.m_DemodAvgBtn.HelpContext = -1;
            this.m_DemodAvgBtn.Hint = "";
            this.m_DemodAvgBtn.KeyState = SoftKeyStates.Inactive;
            this.m_DemodAvgBtn.LabelText1 = "Demod Avg";
            this.m_DemodAvgBtn.Location = new System.Drawing.Point(1, 230);
            this.m_DemodAvgBtn.Name = "m_DemodAvgBtn";
            this.m_DemodAvgBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.Posn3;
            this.m_DemodAvgBtn.SelectedBooleanParameter = null;
            this.m_DemodAvgBtn.SelectedDataParameter = null;
            this.m_DemodAvgBtn.SelectedEnumParameter = null;
            this.m_DemodAvgBtn.SelectedKeyState = false;
            this.m_DemodAvgBtn.SelectedStringParameter = null;
            this.m_DemodAvgBtn.Size = new System.Drawing.Size(153, 81);
            this.m_DemodAvgBtn.SupplementalText = "(Supplemental)";
            this.m_DemodAvgBtn.SupplementalText2 = "(Supplemental2)";
            this.m_DemodAvgBtn.TabIndex = 2;
            this.m_DemodAvgBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_DemodAvgBtn.UserEnabled = false;
            this.m_DemodAvgBtn.Click += new System.EventHandler(this.OnClick);

            this.m_DemodMaxBtn.BoolEnabled = false;
            this.m_DemodMaxBtn.BoolValue = false;
            this.m_DemodMaxBtn.BranchContextInfo = null;
            this.m_DemodMaxBtn.DataEnabled = false;
            this.m_DemodMaxBtn.DataText = "DataText";
            this.m_DemodMaxBtn.EnumEnabled = false;
            this.m_DemodMaxBtn.EnumValue = null;
            this.m_DemodMaxBtn.HelpContext = -1;
            this.m_DemodMaxBtn.Hint = "";
            this.m_DemodMaxBtn.KeyState = SoftKeyStates.Inactive;
            this.m_DemodMaxBtn.LabelText1 = "Demod Max";
            this.m_DemodMaxBtn.Location = new System.Drawing.Point(1, 325);
            this.m_DemodMaxBtn.Name = "m_DemodMaxBtn";
            this.m_DemodMaxBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.Posn4;
            this.m_DemodMaxBtn.SelectedBooleanParameter = null;
            this.m_DemodMaxBtn.SelectedDataParameter = null;
            this.m_DemodMaxBtn.SelectedEnumParameter = null;
            this.m_DemodMaxBtn.SelectedKeyState = false;
            this.m_DemodMaxBtn.SelectedStringParameter = null;
            this.m_DemodMaxBtn.Size = new System.Drawing.Size(153, 81);
            this.m_DemodMaxBtn.SupplementalText = "(Supplemental)";
            this.m_DemodMaxBtn.SupplementalText2 = "(Supplemental2)";
            this.m_DemodMaxBtn.TabIndex = 3;
            this.m_DemodMaxBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_DemodMaxBtn.UserEnabled = false;
            this.m_DemodMaxBtn.Click += new System.EventHandler(this.OnClick);

            this.m_DemodMinBtn.BoolEnabled = false;
            this.m_DemodMinBtn.BoolValue = false;
            this.m_DemodMinBtn.BranchContextInfo = null;
            this.m_DemodMinBtn.DataEnabled = false;
            this.m_DemodMinBtn.DataText = "DataText";
            this.m_DemodMinBtn.EnumEnabled = false;
            this.m_DemodMinBtn.EnumValue = null;
            this.m_DemodMinBtn.HelpContext = -1;
            this.m_DemodMinBtn.Hint = "";
            this.m_DemodMinBtn.KeyState = SoftKeyStates.Inactive;
            this.m_DemodMinBtn.LabelText1 = "Demod Min";
            this.m_DemodMinBtn.Location = new System.Drawing.Point(1, 420);
            this.m_DemodMinBtn.Name = "m_DemodMinBtn";
            this.m_DemodMinBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.Posn5;
            this.m_DemodMinBtn.SelectedBooleanParameter = null;
            this.m_DemodMinBtn.SelectedDataParameter = null;
            this.m_DemodMinBtn.SelectedEnumParameter = null;
            this.m_DemodMinBtn.SelectedKeyState = false;
            this.m_DemodMinBtn.SelectedStringParameter = null;
            this.m_DemodMinBtn.Size = new System.Drawing.Size(153, 81);
            this.m_DemodMinBtn.SupplementalText = "(Supplemental)";
            this.m_DemodMinBtn.SupplementalText2 = "(Supplemental2)";
            this.m_DemodMinBtn.TabIndex = 4;
            this.m_DemodMinBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_DemodMinBtn.UserEnabled = false;
            this.m_DemodMinBtn.Click += new System.EventHandler(this.OnClick);

            this.m_AfSpectrumBtn.BoolEnabled = false;
            this.m_AfSpectrumBtn.BoolValue = false;
            this.m_AfSpectrumBtn.BranchContextInfo = null;
            this.m_AfSpectrumBtn.DataEnabled = false;
            this.m_AfSpectrumBtn.DataText = "DataText";
            this.m_AfSpectrumBtn.EnumEnabled = false;
            this.m_AfSpectrumBtn.EnumValue = null;
            this.m_AfSpectrumBtn.HelpContext = -1;
            this.m_AfSpectrumBtn.Hint = "";
            this.m_AfSpectrumBtn.KeyState = SoftKeyStates.Inactive;
            this.m_AfSpectrumBtn.LabelText1 = "AF Spectrum";
            this.m_AfSpectrumBtn.Location = new System.Drawing.Point(1, 515);
            this.m_AfSpectrumBtn.Name = "m_AfSpectrumBtn";
            this.m_AfSpectrumBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.Posn6;
            this.m_AfSpectrumBtn.SelectedBooleanParameter = null;
            this.m_AfSpectrumBtn.SelectedDataParameter = null;
            this.m_AfSpectrumBtn.SelectedEnumParameter = null;
            this.m_AfSpectrumBtn.SelectedKeyState = false;
            this.m_AfSpectrumBtn.SelectedStringParameter = null;
            this.m_AfSpectrumBtn.Size = new System.Drawing.Size(153, 81);
            this.m_AfSpectrumBtn.SupplementalText = "(Supplemental)";
            this.m_AfSpectrumBtn.SupplementalText2 = "(Supplemental2)";
            this.m_AfSpectrumBtn.TabIndex = 5;
            this.m_AfSpectrumBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.m_AfSpectrumBtn.UserEnabled = false;
            this.m_AfSpectrumBtn.Click += new System.EventHandler(this.OnClick);


            // 
            // ADemodExportTracePanel
            // 
            this.Controls.Add(this.m_RfSpectrumBtn);
            this.Controls.Add(this.m_DemodBtn);
            this.Controls.Add(this.m_DemodAvgBtn);
            this.Controls.Add(this.m_DemodMaxBtn);
            this.Controls.Add(this.m_DemodMinBtn);
            this.Controls.Add(this.m_AfSpectrumBtn);
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Name = "ADemodExportTracePanel";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(158, 722);
            this.Title = "Trace";

            this.ResumeLayout(false);

        }

        /// <summary>
        /// The order matters: the id is stored before the enum is written, and the panel returns to
        /// the previous one only after the write.
        /// </summary>
        private void OnClick(object sender, System.EventArgs e)
        {
            m_traceType = (IEnumParameter) m_data.SafeGet("ExportTraceType");

            OneOfNSelectionButton btn = sender as OneOfNSelectionButton;
            SelectedButtonId = (int)btn.ButtonData;

            // Get the parent
            Agilent.SA.AppCommon.SoftPanelContainer parentSoftPanelContainer = this.ParentControl as Agilent.SA.AppCommon.SoftPanelContainer;

            // Still needed after the setter above, because the setter skips its own refresh when
            // the same button is clicked again.
            UpdateButtonState();

            // Ids 7 and 8 map to RfEnvelope and DemodRaw. Any id not listed falls back to
            // RfSpectrum.
            switch (SelectedButtonId)
            {
                case 2:
                    m_traceType.Value = MarkerTrace.Demod;
                    break;
                case 3:
                    m_traceType.Value = MarkerTrace.DemodAvg;
                    break;
                case 4:
                    m_traceType.Value = MarkerTrace.DemodMax;
                    break;
                case 5:
                    m_traceType.Value = MarkerTrace.DemodMin;
                    break;
                case 6:
                    m_traceType.Value = MarkerTrace.AFSpectrum;
                    break;
                case 7:
                    m_traceType.Value = MarkerTrace.RfEnvelope;
                    break;
                case 8:
                    m_traceType.Value = MarkerTrace.DemodRaw;
                    break;
                case 1:
                default:
                    m_traceType.Value = MarkerTrace.RfSpectrum;
                    break;

            }

            // Return to the previous panel
            if (parentSoftPanelContainer != null)
            {
                // With no SoftPanelContainer parent, the enum is still written but the panel stays
                // shown.
                parentSoftPanelContainer.Previous();
            }
        }

        /// <summary>
        /// Clears every button in the group to Inactive, then highlights the one whose id equals
        /// SelectedButtonId. If no button has that id, none is highlighted.
        /// </summary>
        public void UpdateButtonState()
        {
            for (int i = 0; i < m_oneOfNList.Count; i++)
            {
                OneOfNSelectionButton button = m_oneOfNList[i] as OneOfNSelectionButton;

                button.KeyState = SoftKeyStates.Inactive;
                int id = (int) button.ButtonData;

                // Set the key state of the selected soft key.
                if (id == SelectedButtonId)
                {
                    button.KeyState = SoftKeyStates.Highlighted;
                }
            }
        }

        public int SelectedButtonId
        {
            get { return m_selectedButton; }
            // Setting the current id again does nothing and raises no event. For example, going
            // from 1 to 3 highlights Demod Avg and raises ChangedEvent once.
            set
            {
                if (value != m_selectedButton)
                {
                    // set the new id
                    m_selectedButton = value;

                    UpdateButtonState();

                    if (ChangedEvent != null)
                    {
                        // The sender passed is the boxed int id, not the panel.
                        ChangedEvent(m_selectedButton, System.EventArgs.Empty);
                    }
                }
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // Re-applies the highlight on every repaint, so key states follow SelectedButtonId
            // even if they were changed elsewhere.
            UpdateButtonState();
        }

        /// <summary>
        /// Hides every button whose 1-based position is above traceNum. For example, traceNum 3
        /// hides Demod Max, Demod Min and AF Spectrum. It only hides buttons and never shows them
        /// again, and -1 leaves all of them as they are.
        /// </summary>
        public void SetTraceNum(int traceNum)
        {
            if (traceNum == -1)
            {
                return;
            }

            System.Collections.ArrayList btns = new System.Collections.ArrayList();
            btns.Add(m_RfSpectrumBtn);
            btns.Add(m_DemodBtn);
            btns.Add(m_DemodAvgBtn);
            btns.Add(m_DemodMaxBtn);
            btns.Add(m_DemodMinBtn);
            btns.Add(m_AfSpectrumBtn);

            for (int i = 1; i <= btns.Count; i++)
            {
                if (i > traceNum)
                {
                    ((OneOfNSelectionButton)btns[i - 1]).Visible = false;
                }
            }

        }

        /// <summary>
        /// Ids with no case, such as 7 or 8, return the RF Spectrum label.
        /// </summary>
        public string GetSelectedTraceName()
        {
            string traceName = "";

            switch (SelectedButtonId)
            {
                case 2:
                    traceName = m_DemodBtn.LabelText1;
                    break;
                case 3:
                    traceName = m_DemodAvgBtn.LabelText1;
                    break;
                case 4:
                    traceName = m_DemodMaxBtn.LabelText1;
                    break;
                case 5:
                    traceName = m_DemodMinBtn.LabelText1;
                    break;
                case 6:
                    traceName = m_AfSpectrumBtn.LabelText1;
                    break;
                case 1:
                default:
                    traceName = m_RfSpectrumBtn.LabelText1;
                    break;
            }

            return traceName;
        }


        /// <summary>
        /// The setter replaces only the field. The button group, the Controls entries and the click
        /// wiring made in the constructor keep the earlier button.
        /// </summary>
        public OneOfNSelectionButton Button1
        {
            get { return m_RfSpectrumBtn; }
            set { m_RfSpectrumBtn = value; }
        }

        public OneOfNSelectionButton Button2
        {
            get { return m_DemodBtn; }
            set { m_DemodBtn = value; }
        }

        public OneOfNSelectionButton Button3
        {
            get { return m_DemodAvgBtn; }
            set { m_DemodAvgBtn = value; }
        }

        public OneOfNSelectionButton Button4
        {
            get { return m_DemodMaxBtn; }
            set { m_DemodMaxBtn = value; }
        }

        public OneOfNSelectionButton Button5
        {
            get { return m_DemodMinBtn; }
            set { m_DemodMinBtn = value; }
        }

        public OneOfNSelectionButton Button6
        {
            get { return m_AfSpectrumBtn; }
            set { m_AfSpectrumBtn = value; }
        }

        
    }           // end class ADemodExportTracePanel
}
