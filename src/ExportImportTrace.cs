/*
 * Adds the SCPI command MMEMory:STORe:TRACe:DATA, which takes a trace selector and a file name and
 * passes them to ADemodApp.ExportData. AddScpi attaches it under an existing MMEMory:STORe:TRACe
 * node, or otherwise creates the TRACe level under MMEMory:STORe. It does nothing without a tree
 * or disk-access permission.
 */
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Agilent.SA.Measurements.ADemod;
using Agilent.SA.Utils;

namespace Agilent.SA.ADemod
{
    public class ExportImportTrace
    {
        ADemodApp m_ADemodApp;

        public ExportImportTrace(ADemodApp ademodApp)
        {
            m_ADemodApp = ademodApp;
    
        }

        private ScpiCommand CreateMmemStoreTraceCommand()
        {

            EnumDataElement traceSel = new EnumDataElement(WhichTrace.Trace1);
            EnumParameter traceSelParam = new EnumParameter(traceSel);

            StringDataElement file = new StringDataElement(string.Empty);
            StringParameter fileParam = new StringParameter(file);

            // The settings are listed in the delegate's parameter order, trace first and then file
            // name, matching the parameter array below.
            CommandUIAction uiAction =
                new CommandUIAction(new DoExportTraceDelegate(m_ADemodApp.ExportData)
            , null
            , new IScpiSetting[] { traceSel , file });

            return new ScpiCommand(
                new ScpiParameter[] { traceSelParam, fileParam }
                , uiAction);
        }

        public void AddScpi(ScpiTree tree)
        {
            if (tree != null && LicenseUtil.IsDiskAccessAllowed)
            {
                ScpiCommand storeTrace = CreateMmemStoreTraceCommand();
                ScpiNode dataNode = new ScpiNode("DATA", storeTrace);
                ScpiNode traceNode = tree.FindNode("MMEMory:STORe:TRACe");
                if (traceNode != null)
                {
                    traceNode.AddChild(dataNode);
                }
                else
                {
                    // Builds the missing TRACe level so that the command ends up at the same path
                    // as in the other branch.
                    ScpiNode storeNode = tree.FindNode("MMEMory:STORe");
                    ScpiNode newTraceNode = new ScpiNode("TRACe");
                    newTraceNode.AddChild(dataNode);
                    storeNode.AddChild(newTraceNode);
                }
            }
        }

        private delegate void DoExportTraceDelegate(WhichTrace trace, string fileName);
    }
}
