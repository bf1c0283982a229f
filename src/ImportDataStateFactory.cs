/*
 * Creates the import settings as two enum parameters: the kind of data to import and which of six
 * limit lines is selected. Each starts and resets to its enum's first member. Neither is bound to
 * a SCPI command or given a SaveRecallType here. The backing enums are declared below the class.
 */
namespace Agilent.SA.ADemod
{
    using Keysight.SA.Data;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Application;
    using Agilent.Sa.System;


    /// <summary>
    /// Holds the settings used to import data.
    /// </summary>
    internal class ImportDataStateFactory : StateFactoryBase
    {
        #region Constructor

        /// <summary>
        /// Constructor will initialize the States that are owned by the Rules of the measurement.
        /// </summary>
        public ImportDataStateFactory(IDataDictionary data) : base("ImportDataStateFactory")
        {
            m_importDataType = new EnumParameter<ADemodImportDataType>(true);
            m_importDataType.Key = "ImportDataType";
            m_importDataType.Value = ADemodImportDataType.LimitLines;
            m_importDataType.DefaultValue = ADemodImportDataType.LimitLines;

            m_selectedLimit = new EnumParameter<LimitLines>(true);
            m_selectedLimit.Key = "ImportSelectedLimit";
            m_selectedLimit.Value = LimitLines.Limit1;
            m_selectedLimit.DefaultValue = LimitLines.Limit1;
        }

        #endregion Constructor
        private IEnumParameter m_importDataType;
        private IEnumParameter m_selectedLimit;
    }

    /// <summary>
    /// Only one import kind is declared, so ImportDataType can hold no other named value.
    /// </summary>
    public enum ADemodImportDataType
    {
        LimitLines,
    }
    /// <summary>
    /// Six selectable limits, with Limit1 used as both the starting value and the default.
    /// </summary>
    public enum LimitLines
    {
        Limit1,
        Limit2,
        Limit3,
        Limit4,
        Limit5,
        Limit6,
    }
}
