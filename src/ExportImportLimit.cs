/*
 * Adds the SCPI command MMEMory:LOAD:LIMit, which takes a limit selector and a file name and
 * passes them to ADemodApp.ImportLimit. AddScpi attaches the command under the existing
 * MMEMory:LOAD node, but only when a tree is supplied and disk access is allowed.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Agilent.SA.Measurements.ADemod;
using Agilent.SA.Utils;

namespace Agilent.SA.ADemod
{
    public class ExportImportLimit
    {
        ADemodApp m_ADemodApp;

        public ExportImportLimit(ADemodApp ademodApp)
        {
            m_ADemodApp = ademodApp;
    
        }

        private ScpiCommand CreateMmemLoadLimitCommand()
        {

            // WhichLimit.One and the empty string are the starting values; the same element
            // objects back both the SCPI parameters and the action's settings, in the delegate's
            // argument order.
            EnumDataElement limitSel = new EnumDataElement(WhichLimit.One);
            EnumParameter limitSelParam = new EnumParameter(limitSel);

            StringDataElement file = new StringDataElement(string.Empty);
            StringParameter fileParam = new StringParameter(file);

            CommandUIAction uiAction =
                new CommandUIAction(new DoImportLimitDelegate(m_ADemodApp.ImportLimit)
                , null
                , new IScpiSetting[] { limitSel, file });

            return new ScpiCommand(
                new ScpiParameter[] { limitSelParam, fileParam }
                , uiAction);
        }

        public void AddScpi(ScpiTree tree)
        {
            if (tree != null && LicenseUtil.IsDiskAccessAllowed)
            {
                ScpiCommand loadLimit = CreateMmemLoadLimitCommand();
                ScpiNode limitNode = new ScpiNode("LIMit", loadLimit);
                // When MMEMory:LOAD is not in the tree, the command is not registered and no error
                // is raised.
                ScpiNode loadNode = tree.FindNode("MMEMory:LOAD");
                if (loadNode != null)
                {
                    loadNode.AddChild(limitNode);
                }
            }
        }

        private delegate void DoImportLimitDelegate(WhichLimit limit, string fileName);
    }
}
