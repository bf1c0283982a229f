/*
 * Builds a soft panel for importing data from a file, offering limit lines as the one data type
 * and an Open key. The limit key is grouped under the "ImportDataType" enum parameter and branches
 * to SelectLimitLinesPanelInfo, where the limit number kept in "ImportSelectedLimit" is chosen.
 * Pressing Open reads both parameters, asks the save/recall service to import that limit, and then
 * returns to the previous panel.
 */
using System;


using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Keysight.SA.Data;

namespace Agilent.SA.ADemod
{
    public class ADemodImportDataPanel : SoftPanelInfo
    {
        private IOneOfNSelectionBranchSoftKeyInfo m_limitLines;
        private IImmediateActionSoftKeyInfo m_open;

        /// <summary>
        /// Fetched once in the constructor; when it is null, Open imports nothing but still
        /// navigates back.
        /// </summary>
        private ISaveRecallService m_saveRecallService = null;

        public ADemodImportDataPanel(IDataDictionary data)
            : base(data)
        {
            Name = "ImportDataPanel";
            Title = SoftpanelResources.ImportDataTitle;

            HelpContext = 2648;

            m_saveRecallService = InstrumentServiceProvider.GetService<ISaveRecallService>();

            m_limitLines = SoftKeyInfoFactory.CreateInstance(m_limitLines);
            m_open = SoftKeyInfoFactory.CreateInstance(m_open);

            m_limitLines.SetMultilineLabels(SoftpanelResources.Limit);
            m_limitLines.ButtonStyle = BranchStyle.OneOfN;
            m_limitLines.ButtonData = ADemodImportDataType.LimitLines;
            m_limitLines.BranchContext = new SoftPanelActivationInfo(typeof(SelectLimitLinesPanelInfo));
            m_limitLines.Position = 2;
            Add(m_limitLines);

            // Registers the single limit key as a one-of-N group bound to ImportDataType, the same
            // parameter OnClickOpen reads to pick the data type.
            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(new IOneOfNSelectionInfo[] { m_limitLines });
            oneOfNInfoList.BindParameter = _dataDictionary.SafeGet<IEnumParameter>("ImportDataType");
            OneOfNInfoListCollection.Add(oneOfNInfoList);

            m_open.SetMultilineLabels(SoftpanelResources.Open);
            m_open.ButtonStyle = ImmediateActionStyle.Normal;
            m_open.Name = "m_open";
            m_open.Position = 6;
            m_open.HelpContext = 2654;
            m_open.Click += new EventHandler(OnClickOpen);
            Add(m_open);


            // Called only here, so the supplemental text shows the limit that was selected when
            // the panel was built.
            UpdateSelectedParameter();
        }

        private void UpdateSelectedParameter()
        {
            // Adds one to the enum's integer value for display; for example, a value of 2 is shown
            // as "3".
            int id = (int)_dataDictionary.SafeGet<IEnumParameter>("ImportSelectedLimit").Value + 1;
            m_limitLines.SupplementalText = id.ToString();
        }

        private void OnClickOpen(object sender, EventArgs e)
        {
            // While AppHelpProvider.State is true the handler does nothing at all, not even the
            // return to the previous panel.
            if (AppHelpProvider.State == false)
            {
                if (m_saveRecallService != null)
                {
                    IEnumParameter importDataType = _dataDictionary["ImportDataType"] as IEnumParameter;
                    IEnumParameter importSelectedNumber = _dataDictionary["ImportSelectedLimit"] as IEnumParameter;
                    ADemodImportDataType dataType = (ADemodImportDataType)importDataType.Value;
                    switch (dataType)
                    {
                        case ADemodImportDataType.LimitLines:
                            // The chosen limit reaches the service as the integer value of its
                            // LimitLines member.
                            m_saveRecallService.ImportDataFromFile(DataContainerType.ADemodLimit, (int)((LimitLines)importSelectedNumber.Value));
                            break;
                        // Other data types import nothing, but control still falls through to the
                        // navigation below.
                        default:
                            break;
                    }
                }

                // Navigation back happens whether or not an import ran; it is skipped only when
                // the parent is not a SoftPanelContainer.
                SoftPanelContainer theContainer = ParentControl as SoftPanelContainer;
                if (theContainer != null) theContainer.Previous();
            }
        }
    }
}
