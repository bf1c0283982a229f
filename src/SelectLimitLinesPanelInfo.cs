/*
 * Shows six keys, Limit 1 to Limit 6, at positions 0 to 5, each carrying its LimitLines value as
 * ButtonData. The keys form one one-of-N group bound to the "ImportSelectedLimit" parameter, which
 * ADemodImportDataPanel and ADemodImportPanelInfo later read to choose and label the limit to
 * import. Every key shares one click handler that returns to the previous panel.
 */
using System;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.ADemod
{

    public class SelectLimitLinesPanelInfo : SoftPanelInfo
    {
        protected IOneOfNSelectionSoftKeyInfo m_limit1;
        protected IOneOfNSelectionSoftKeyInfo m_limit2;
        protected IOneOfNSelectionSoftKeyInfo m_limit3;
        protected IOneOfNSelectionSoftKeyInfo m_limit4;
        protected IOneOfNSelectionSoftKeyInfo m_limit5;
        protected IOneOfNSelectionSoftKeyInfo m_limit6;

        public SelectLimitLinesPanelInfo(IDataDictionary data)
            : base(data)
        {
            Name = "SelectLimitLinesPanelInfo";
            Title = SoftpanelResources.Limit;

            m_limit1 = SoftKeyInfoFactory.CreateInstance(m_limit1);
            m_limit2 = SoftKeyInfoFactory.CreateInstance(m_limit2);
            m_limit3 = SoftKeyInfoFactory.CreateInstance(m_limit3);
            m_limit4 = SoftKeyInfoFactory.CreateInstance(m_limit4);
            m_limit5 = SoftKeyInfoFactory.CreateInstance(m_limit5);
            m_limit6 = SoftKeyInfoFactory.CreateInstance(m_limit6);

            
            // The label is the shared Limit resource plus the number, matching the "Limit N" text
            // that ADemodImportPanelInfo builds for its Data key.
            m_limit1.SetMultilineLabels(SoftpanelResources.Limit+" 1");
            m_limit1.ButtonStyle = ImmediateActionStyle.Normal;
            // ButtonData links this key to Limit1; the five keys below follow the same pattern
            // with the next value and the next position.
            m_limit1.ButtonData = LimitLines.Limit1;
            m_limit1.Position = 0;
            m_limit1.Click += OnClick;
            Add(m_limit1);

            m_limit2.SetMultilineLabels(SoftpanelResources.Limit+" 2");
            m_limit2.ButtonStyle = ImmediateActionStyle.Normal;
            m_limit2.ButtonData = LimitLines.Limit2;
            m_limit2.Position = 1;
            m_limit2.Click += OnClick;
            Add(m_limit2);

            m_limit3.SetMultilineLabels(SoftpanelResources.Limit+" 3");
            m_limit3.ButtonStyle = ImmediateActionStyle.Normal;
            m_limit3.ButtonData = LimitLines.Limit3;
            m_limit3.Position = 2;
            m_limit3.Click += OnClick;
            Add(m_limit3);

            m_limit4.SetMultilineLabels(SoftpanelResources.Limit+" 4");
            m_limit4.ButtonStyle = ImmediateActionStyle.Normal;
            m_limit4.ButtonData = LimitLines.Limit4;
            m_limit4.Position = 3;
            m_limit4.Click += OnClick;
            Add(m_limit4);

            m_limit5.SetMultilineLabels(SoftpanelResources.Limit+" 5");
            m_limit5.ButtonStyle = ImmediateActionStyle.Normal;
            m_limit5.ButtonData = LimitLines.Limit5;
            m_limit5.Position = 4;
            m_limit5.Click += OnClick;
            Add(m_limit5);

            m_limit6.SetMultilineLabels(SoftpanelResources.Limit+" 6");
            m_limit6.ButtonStyle = ImmediateActionStyle.Normal;
            m_limit6.ButtonData = LimitLines.Limit6;
            m_limit6.Position = 5;
            m_limit6.Click += OnClick;
            Add(m_limit6);


            // Binding the six keys to ImportSelectedLimit is how the chosen limit reaches the
            // import panels, which read that parameter rather than this panel's keys.
            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(new IOneOfNSelectionInfo[] 
                {
                    m_limit1, 
                    m_limit2, 
                    m_limit3, 
                    m_limit4, 
                    m_limit5, 
                    m_limit6 
                });
            oneOfNInfoList.BindParameter = _dataDictionary.SafeGet<IEnumParameter>("ImportSelectedLimit");
            OneOfNInfoListCollection.Add(oneOfNInfoList);
        }

        /// <summary>
        /// Any limit key press steps straight back to the previous panel; this handler does not
        /// write the parameter itself.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Previous();
        }
    }

}
