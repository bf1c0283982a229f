/*
 * Defines the recall soft panel, with a State key that branches to RecallStatePanelInfo and a Data
 * (Import) key that is added only when option AFP is licensed. Behaviour depends on the current
 * measurement's SCPI name: only FM can enable the Data key, give it a branch target
 * (ADemodImportDataPanel) and show the selected import as extra text. That text is rebuilt from
 * the "ImportDataType" and "ImportSelectedLimit" parameters whenever the panel paints or becomes
 * the active context. ConnectEvents and DisconnectEvents attach and remove these handlers as a
 * pair.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MeasPresentation.Common.SoftPanelInfos.Resources;
using Keysight.Ccl.Api;
using Keysight.SA.Data;

namespace Agilent.SA.ADemod
{
    /// <summary>
    /// Soft panel to recall a saved state or import data
    /// </summary>
    public class ADemodImportPanelInfo : SoftPanelInfo
    {
        // Define the soft keys that are on this panel

        protected IBranchSoftKeyInfo m_state;

        /// <summary>
        /// Created and configured in every instance, but placed on the panel only under the AFP
        /// license.
        /// </summary>
        protected IBranchSoftKeyInfo m_data;
        /// <summary>
        /// Static, so one value is shared by all instances; only the two-argument constructor
        /// assigns it, and every handler reads the current measurement through it.
        /// </summary>
        private static ADemodApp m_app;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data dictionary</param>
        /// <param name="args">Creation arguments; the first one is the application</param>
        public ADemodImportPanelInfo(IDataDictionary data, object[] args)
            : base(data)
        {
            // The first creation argument must be an ADemodApp; an object of any other type makes
            // this cast throw InvalidCastException.
            m_app = (ADemodApp)args[0];
            InitializePanel();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data dictionary</param>
        public ADemodImportPanelInfo(IDataDictionary data)
            : base(data)
        {
            // Leaves m_app untouched, so this instance's handlers use whatever app an earlier
            // instance stored.
            InitializePanel();
        }

        /// <summary>
        /// Sets the Data key's enabled state from the measurement: FM enables it only when AFP is
        /// licensed, AM and PM always disable it, and any other name leaves the previous state in
        /// place.
        /// </summary>
        private void OnPanelActive()
        {
            string measureID = m_app.CurrentMeasurement.ScpiName;
            switch (measureID)
            {
            case "FM":
                {
                if (Measurements.ADemod.LicenseUtils.IsOptionAFPLicensed) m_data.Enabled = true;
                else m_data.Enabled = false;
                    break;
                }
            case "AM":
                {
                    m_data.Enabled = false;
                    break;
                }
            case "PM":
                {
                    m_data.Enabled = false;
                    break;
                }
            default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Shared by both constructors; both keys are configured whether or not Data ends up on the
        /// panel, so the handlers can set its properties safely either way.
        /// </summary>
        private void InitializePanel()
        {
            Name = "ADemodRecallPanel";
            Title = SoftpanelResources.RecallTitle;

            m_state = SoftKeyInfoFactory.CreateInstance(m_state);
            m_data = SoftKeyInfoFactory.CreateInstance(m_data);

            // Assign properties to the soft keys
            m_state.Enabled = true;
            m_state.KeyState = SoftKeyStates.LitLatched;
            m_state.UserEnabled = false;
            m_state.Visible = true;
            m_state.SetMultilineLabels(SoftpanelResources.State);
            m_state.Visible = true;
            m_state.Position = 0;
            m_state.HelpContext = 2601;
            m_state.BranchContext = new SoftPanelActivationInfo(typeof(RecallStatePanelInfo));
            Add(m_state);

            m_data.ButtonStyle = BranchStyle.Normal;
            m_data.KeyState = SoftKeyStates.LitLatched;
            m_data.UserEnabled = false;
            // These are assignments, not +=, so they replace any handler set on the key before.
            m_data.Click = new EventHandler(OnClickOpenData);
            m_data.DisabledClick = new EventHandler(OnDisabledClick);

            m_data.SetMultilineLabels(ADemodResources.RecallData);
            m_data.SetMultilineSupplemental(ADemodResources.ImportInBracket);

            m_data.Position = 2;
            // Without the license the key is never added, although OnPanelActive and the refresh
            // handlers still update its properties.
            if (Measurements.ADemod.LicenseUtils.IsOptionAFPLicensed)
                Add(m_data);

        }

        /// <summary>
        /// Paint, ActiveContext and ActivePreviousContext all refresh the Data key's second
        /// supplemental line; OnPanelActive runs once here so the key's enabled state matches the
        /// measurement when the panel connects.
        /// </summary>
        protected override void ConnectEvents()
        {
            base.ConnectEvents();
            SoftPanel.Paint += new System.Windows.Forms.PaintEventHandler(SoftPanel_Paint);
            SoftPanel.ActiveContext += new EventHandler(SoftPanel_ActiveContext);
            SoftPanel.ActivePreviousContext += new EventHandler(SoftPanel_ActiveContext);

            OnPanelActive();
        }

        protected override void DisconnectEvents()
        {
            base.DisconnectEvents();
            // Removing with new delegate instances works because delegates compare equal when
            // their target and method match, so each handler added in ConnectEvents is removed
            // here.
            SoftPanel.Paint -= new System.Windows.Forms.PaintEventHandler(SoftPanel_Paint);
            SoftPanel.ActiveContext -= new EventHandler(SoftPanel_ActiveContext);
            SoftPanel.ActivePreviousContext -= new EventHandler(SoftPanel_ActiveContext);
        }

        protected virtual void SoftPanel_Paint(
                                        object sender,
                                        System.Windows.Forms.PaintEventArgs e)
        {
            m_data.SupplementalText2 = GetSelectedButtonText();
        }

        protected virtual void SoftPanel_ActiveContext(
                                        object sender,
                                        EventArgs e)
        {
            m_data.SupplementalText2 = GetSelectedButtonText();
        }

        /// <summary>
        /// Only FM sets a branch target; for AM, PM and any other measurement, BranchContext keeps
        /// its previous value, and InitializePanel never sets it.
        /// </summary>
        protected virtual void OnClickOpenData(object sender, EventArgs e)
        {
            string measureID = m_app.CurrentMeasurement.ScpiName;
            switch (measureID)
            {
            case "FM":
                {
                    m_data.BranchContext = new SoftPanelActivationInfo(typeof(ADemodImportDataPanel));
                    break;
                }
            case "AM":
                {
                    break;
                }
            case "PM":
                {
                    break;
                }
            default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the Limit resource, a space and the limit number when the measurement is FM and
        /// the data type is LimitLines; for example, Limit4 gives the label followed by " 4". Every
        /// other measurement returns an empty string straight away.
        /// </summary>
        private string GetSelectedButtonText()
        {
            string theText = "";
            string firstpart = "";
            string secondpart = "";

            string measureID = m_app.CurrentMeasurement.ScpiName;
            switch (measureID)
            {
            case "FM":
                {
                    IEnumParameter importDataType = _dataDictionary["ImportDataType"] as IEnumParameter;
                    ADemodImportDataType dataType = (ADemodImportDataType)importDataType.Value;
                    switch (dataType)
                    {
                        case ADemodImportDataType.LimitLines:
                            {
                                firstpart = SoftpanelResources.Limit;
                                IEnumParameter importSelectedNumber = _dataDictionary["ImportSelectedLimit"] as IEnumParameter;
                                LimitLines selectedNo = (LimitLines)importSelectedNumber.Value;
                                // A value outside Limit1 to Limit6 leaves secondpart empty, so the
                                // result is empty rather than the bare label.
                                switch (selectedNo)
                                {
                                    case LimitLines.Limit1:
                                        secondpart = "1";
                                        break;
                                    case LimitLines.Limit2:
                                        secondpart = "2";
                                        break;
                                    case LimitLines.Limit3:
                                        secondpart = "3";
                                        break;
                                    case LimitLines.Limit4:
                                        secondpart = "4";
                                        break;
                                    case LimitLines.Limit5:
                                        secondpart = "5";
                                        break;
                                    case LimitLines.Limit6:
                                        secondpart = "6";
                                        break;
                                }
                                break;
                            }
                        // Other data types also leave secondpart empty and so produce an empty
                        // string.
                        default:
                            {
                                break;
                            }
                    }

                    break;
                }
            case "AM":
                {
                    return "";
                }
            case "PM":
                {
                    return "";
                }
            default:
                {
                    return "";
                }
            }

            // The label is used only when a number was found; otherwise theText keeps its empty
            // value.
            if (secondpart != "")
            {
                theText = firstpart + " " + secondpart;
            }
            return theText;
        }

        private void OnDisabledClick(object sender, EventArgs e)
        {
            // The message service is looked up on each press rather than cached.
            IMessageService msgSvc = InstrumentServiceProvider.GetService<IMessageService>();

            msgSvc.PostErrorMsg((ScpiStatusNumber.SystemGeneralTime686 + (int)ScpiStatusNumber.ErrorBase), ADemodResources.DataImportNotAvailable);
        }
    }
}
