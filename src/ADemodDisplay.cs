/*
 * Builds the display for the analog demodulation application. The constructor runs designer setup,
 * registers the export and recall panels with the save/recall service, and then adds one view
 * container per measurement. FM, PM and AM share ADemodViewContainer, while FMSTereo gets
 * FMStereoViewContainer. ShowRecall and ProcessModeSetup only switch the soft panel context to the
 * import panel or the mode setup panel. InitializeRecallSoftPanel hides two recall buttons when a
 * RecallPanel is present.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.ADemod;
using Agilent.SA.Measurements.Commands;
using Agilent.SA.AppCommon;

namespace Agilent.SA.ADemod
{
    public class ADemodDisplay : ApplicationView
    {

        /// <summary>
        /// Data export panel created in AddSaveRecallStuff and registered as this application's
        /// SaveAs panel.
        /// </summary>
        private ADemodExportDataPanel m_ADemodExportDataPanel;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ADemodDisplay(Agilent.SA.InstInterfaces.InstrumentStyle theStyle, IApplication theApp)
            : base(theStyle, theApp)
        {
            InitializeComponent();

            // Panel registration runs before any measurement view is added.
            AddSaveRecallStuff(_application.CurrentMeasurement);

            string[] measArray = { "FM", "FMSTereo", "PM", "AM" };
            foreach (string measname in measArray)
            {
                IMeasurement theMeasurement = _application.GetMeasurement(measname);
                // Only FMSTereo is null-checked. FM, PM and AM are passed to AddView as
                // GetMeasurement returns them.
                if (measname != "FMSTereo")
                {
                    base.AddView(theMeasurement, typeof(ADemodViewContainer));
                }
                else
                {
                    if (theMeasurement != null)
                        base.AddView(theMeasurement, typeof(FMStereoViewContainer));
                }
            }
        }

        /// <summary>
        /// Adds the trace export panel to the application's panel provider. It then registers the
        /// data export panel for SaveAs and an ADemodImportPanelInfo activation for Recall, both
        /// under the application's name.
        /// </summary>
        private void AddSaveRecallStuff(IMeasurement imeas)
        {
            SoftPanel sp = new ADemodExportTracePanel(DataDictionary);
            this.PanelBase.AppPanelProvider.Add(sp);

            // A direct cast, so it throws InvalidCastException if the returned service does not
            // also implement ISaveRecallUI.
            ISaveRecallUI u = (ISaveRecallUI)InstrumentServiceProvider.GetService<ISaveRecallService>();

            m_ADemodExportDataPanel = new ADemodExportDataPanel(DataDictionary, _application);

            u.Register(SaveRecallPanelType.SaveAs, _application.Name, m_ADemodExportDataPanel);
            u.Register(SaveRecallPanelType.Recall, _application.Name, new SoftPanelActivationInfo(typeof(ADemodImportPanelInfo)));
        }
        private void InitializeRecallSoftPanel()
        {
            // The `as` cast gives null when the provider holds no RecallPanel, and then no button
            // is changed.
            RecallPanel rps = PanelBase.AppPanelProvider[typeof(RecallPanel)] as RecallPanel;
            if (rps != null)
            {
                rps.TraceUpdateButton.Visible = false;
                rps.ImportDataButton.Visible = false;
            }
        }

        public override void ShowRecall()
        {
            // The application is handed to the import panel as its single activation argument.
            this.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(ADemodImportPanelInfo), new object[] { _application }));
        }

        protected override void ProcessModeSetup()
        {
            // The handler passed here has an empty body, so activating the mode setup panel
            // triggers nothing extra in this class.
            this.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(ModeSetupPanelBaseInfo),
                                                      new object[] { new EventHandler(OnModeSetupPanelActivated), true, false }));
        }
        private void OnModeSetupPanelActivated(object sender, System.EventArgs e)
        {
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on explicit disposal, while the base class is
            // disposed in both cases.
            if( disposing )
            {
                if (components != null) 
				{
                    components.Dispose();
                }
			}
            base.Dispose( disposing );
        }



        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
