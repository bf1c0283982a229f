/*
 * Supplies fixed English text for the soft panels as read-only static properties. Each getter
 * returns the same literal on every call, with no lookup or localization behind it.
 */
namespace Agilent.SA.MeasPresentation.Common.SoftPanelInfos.Resources
{
    /// <summary>
    /// Strings of the ADEMOD soft panels.
    /// </summary>
    public static class ADemodResources
    {
        public static string RecallData { get { return "Data"; } }

        public static string ImportInBracket { get { return "(Import)"; } }

        public static string DataImportNotAvailable { get { return "Data import is available only in FM with option AFP"; } }
    }
}
