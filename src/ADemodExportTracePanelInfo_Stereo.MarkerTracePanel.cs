using Agilent.SA.AppCommon;

namespace Agilent.SA.ADemod
{
    public partial class ADemodExportTracePanelInfo_Stereo
    {
        /// <summary>
        /// The first page: one fan-out key per channel, each opening that channel's page. The
        /// pages follow in the order the constructor builds them, MPX on page 2 to Right on page 6.
        /// </summary>
        private void InitializeMarkerTracePanel()
        {
            m_MPX = CreateFanoutKey(m_MPX, "MPX", 0, 2);
            m_Mono = CreateFanoutKey(m_Mono, "Mono", 1, 3);
            m_Stereo = CreateFanoutKey(m_Stereo, "Stereo", 2, 4);
            m_Left = CreateFanoutKey(m_Left, "Left", 3, 5);
            m_Right = CreateFanoutKey(m_Right, "Right", 4, 6);
        }

        private IOneOfNFanoutSoftKeyInfo CreateFanoutKey(IOneOfNFanoutSoftKeyInfo key, string label, int position, int page)
        {
            key = SoftKeyInfoFactory.CreateInstance(key);
            key.LabelText1 = label;
            key.Position = position;
            key.FanoutPage = page;
            Add(key);
            return key;
        }
    }
}
