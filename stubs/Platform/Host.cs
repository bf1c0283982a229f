// Stand-in for the instrument platform: the program's main and form, and the platform's services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Agilent.SA.AppCommon;
using Agilent.SA.AppMain;
using Agilent.SA.Application;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Agilent.Scpi.SCPIEngine;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;

namespace Agilent.Sa.SystemBase
{
    public class ApplicationMainBase
    {
        /// <summary>Runs the form; it reads SCPI lines from standard input once the mode has started.</summary>
        public static void DoMain<TMain, TForm>(string[] args) where TMain : ApplicationMainBase where TForm : ApplicationFormBase, new()
        {
            TForm form = new TForm { Arguments = args, ReadsStandardInput = true };
            Application.Run(form);
        }
    }

    /// <summary>The instrument window: the mode's view, its soft-key column and the front-panel keys.</summary>
    public class ApplicationFormBase : Form
    {
        protected ApplicationView _theAppView;
        protected IApplication _theApp;

        public ApplicationFormBase() { ClientSize = new Size(960, 800); }

        /// <summary>The program's arguments; the first names the measurement to start in.</summary>
        public string[] Arguments { get; set; }
        public bool ReadsStandardInput { get; set; }
        public ScpiEngine Scpi { get; private set; }
        public IApplication App { get { return _theApp; } }
        public ApplicationView View { get { return _theAppView; } }

        protected virtual void CreateView() { }

        protected void Start<T>(string appName) where T : ApplicationBase, new()
        {
            RegisterServices();
            T app = new T();
            _theApp = app;
            app.Initialize(new ApplicationInfo(appName), Arguments != null && Arguments.Length > 0 ? Arguments[0] : null);
            ScpiTree tree = new ScpiTree();
            tree.Add("MMEMory:STORe", null);
            tree.Add("MMEMory:LOAD:TRACe", new DelegateCommand(LoadTrace));
            app.BuildScpi(tree);
            Scpi = new ScpiEngine(tree);
            CreateView();
            BuildWindow(app);
            app.Start();
            if (ReadsStandardInput) StartReadingInput();
        }

        private static void RegisterServices()
        {
            if (InstrumentServiceProvider.GetService<ISystemDataService>() == null)
                InstrumentServiceProvider.AddService<ISystemDataService>(new SystemDataService());
            if (InstrumentServiceProvider.GetService<ISaveRecallService>() == null)
                InstrumentServiceProvider.AddService<ISaveRecallService>(new SaveRecallService());
            if (InstrumentServiceProvider.GetService<IMessageService>() == null)
                InstrumentServiceProvider.AddService<IMessageService>(new MessageService());
        }

        /// <summary>MMEMory:LOAD:TRACe TRACEn,"file": reads trace n from the trace folder.</summary>
        private static void LoadTrace(IList<string> arguments)
        {
            if (arguments.Count != 2) throw new ScpiException(ScpiStatusNumber.MissingParameter, "Missing parameter");
            int trace = int.Parse(new string(arguments[0].Where(char.IsDigit).ToArray()), CultureInfo.InvariantCulture);
            ISaveRecallService service = InstrumentServiceProvider.GetService<ISaveRecallService>();
            string fileName = Path.Combine(service.GetDataDefaultDirectory(DataContainerType.Trace, null), arguments[1].Trim('"', '\''));
            service.DoImportDataFromFile(fileName, DataContainerType.Trace, trace);
        }

        private void BuildWindow(ApplicationBase app)
        {
            SoftPanelContainer column = _theAppView.PanelBase;
            _theAppView.Dock = DockStyle.Fill;
            column.Dock = DockStyle.Right;
            FlowLayoutPanel keys = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
            keys.Controls.Add(FrontPanelKey("Save", () => column.ShowRoot(((SaveRecallService)InstrumentServiceProvider.GetService<ISaveRecallService>()).RegisteredPanel(SaveRecallPanelType.SaveAs, app.Name))));
            keys.Controls.Add(FrontPanelKey("Recall", () => { column.Reset(); _theAppView.ShowRecall(); }));
            keys.Controls.Add(FrontPanelKey("Mode Setup", () => { column.Reset(); _theAppView.ModeSetup(); }));
            keys.Controls.Add(FrontPanelKey("Preset", () => app.Preset(false)));
            Controls.Add(_theAppView);
            Controls.Add(column);
            Controls.Add(keys);
        }

        private static Button FrontPanelKey(string name, Action action)
        {
            Button key = new Button { Name = name, Text = name, AutoSize = true };
            key.Click += (sender, e) => action();
            return key;
        }

        /// <summary>Each line of standard input runs on the window's thread; its end ends the reading only.</summary>
        private void StartReadingInput()
        {
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    string command = line;
                    try { Invoke(new Action(() => Scpi.Execute(command))); }
                    catch (ObjectDisposedException) { return; }
                    catch (InvalidOperationException) { return; }
                }
            });
            reader.IsBackground = true;
            reader.Start();
        }
    }
}

namespace Agilent.SA.Instrument.Shared
{
    /// <summary>The system data of the stand-in analyzer: no electrical attenuator, an internal preamp.</summary>
    public class SystemDataService : ISystemDataService
    {
        public SystemDataService()
        {
            DataDictionary.Add("PlatformDatabase", new Hashtable
            {
                { "Electrical Atten", false },
                { "PreampMaxFreq", 3.6e9 },
                { "LowBand Switch Bypass", true },
            });
        }

        public IDataDictionary DataDictionary { get; } = new DataDictionary();
    }

    /// <summary>Prints each posted error: its number and text.</summary>
    public class MessageService : IMessageService
    {
        public void PostErrorMsg(ScpiStatusNumber number, string message)
        {
            Console.Out.WriteLine((int)number + ",\"" + message + "\"");
        }
    }

    /// <summary>
    /// Save and recall with real files in folders under the user's Documents (ADEMOD/data/...): a data
    /// container (type and index) holds the points last read into it; an export writes its points.
    /// </summary>
    public class SaveRecallService : ISaveRecallService, ISaveRecallUI
    {
        private readonly Dictionary<string, object> m_panels = new Dictionary<string, object>();
        private readonly Dictionary<string, List<string>> m_containers = new Dictionary<string, List<string>>();

        public string GetDataDefaultDirectory(DataContainerType type, object context)
        {
            string folder = type == DataContainerType.Limit || type == DataContainerType.ADemodLimit ? "limits" : type.ToString().ToLowerInvariant();
            string directory = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ADEMOD", "data"), folder);
            Directory.CreateDirectory(directory);
            return directory;
        }

        public void DoExportDataToFile(ref string fileName, DataContainerType type, int index)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            List<string> lines = new List<string> { type + "," + index };
            if (m_containers.TryGetValue(type.ToString() + index, out List<string> points)) lines.AddRange(points);
            File.WriteAllLines(fileName, lines);
            Console.Out.WriteLine("Saved " + fileName);
        }

        /// <summary>Reads "x,y" lines into the container; lines that are not two numbers are passed over.</summary>
        public void DoImportDataFromFile(string fileName, DataContainerType type, int index)
        {
            if (!File.Exists(fileName))
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.FileNameNotFound, "File name not found; " + fileName);
                return;
            }
            List<string> points = new List<string>();
            foreach (string line in File.ReadAllLines(fileName))
            {
                string[] values = line.Split(',');
                if (values.Length == 2 && double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
                    && double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
                    points.Add(x.ToString("R", CultureInfo.InvariantCulture) + "," + y.ToString("R", CultureInfo.InvariantCulture));
            }
            m_containers[type.ToString() + index] = points;
            Console.Out.WriteLine("Read " + points.Count + " points into " + type + " " + index + " from " + fileName);
        }

        public void ExportAsDataToFile(DataContainerType type, int index)
        {
            string fileName = Path.Combine(GetDataDefaultDirectory(type, null), type.ToString() + index + ".csv");
            DoExportDataToFile(ref fileName, type, index);
        }

        /// <summary>Limit slots count from 0: slot n imports limit n+1 from LimitN+1.csv in the limits folder.</summary>
        public void ImportDataFromFile(DataContainerType type, int index)
        {
            string fileName = Path.Combine(GetDataDefaultDirectory(type, null), "Limit" + (index + 1) + ".csv");
            DoImportDataFromFile(fileName, DataContainerType.Limit, index + 1);
        }

        public void Register(SaveRecallPanelType type, string appName, UserControl panel) { m_panels[type + appName] = panel; }

        public void Register(SaveRecallPanelType type, string appName, SoftPanelActivationInfo panel) { m_panels[type + appName] = panel; }

        internal object RegisteredPanel(SaveRecallPanelType type, string appName)
        {
            return m_panels.TryGetValue(type + appName, out object panel) ? panel : null;
        }
    }
}

namespace Agilent.SA.LogicalLicenseInterfaces
{
    public enum AnalogDemodType { FMStereo, AnalogdemodControlRestriction }

    public interface ILogicalLicenseInfo
    {
        bool State { get; }
        object Property { get; }
    }

    public interface ILicenseState<T> { bool IsLicensed(T feature); }

    public class LogicalLicenseChangedEventArgs : EventArgs
    {
        public ILogicalLicenseInfo Info { get; }
    }

    public interface ILogicalLicenseHandler
    {
        ILogicalLicenseInfo GetLicenseInfo(string name);
        void Subscribe(string name, EventHandler handler);
    }
}

namespace Agilent.SA.LicenseHandlerInterfaces
{
    using Agilent.SA.LogicalLicenseInterfaces;

    public static class LicenseHandlerHelper
    {
        private static readonly ILogicalLicenseHandler s_handler = new RefusingLicenseHandler();

        public static ILogicalLicenseHandler GetLicenseHandler() { return s_handler; }
    }

    /// <summary>The licence server stand-in: it grants no licence, so no change is ever reported.</summary>
    internal class RefusingLicenseHandler : ILogicalLicenseHandler
    {
        public ILogicalLicenseInfo GetLicenseInfo(string name) { return null; }

        public void Subscribe(string name, EventHandler handler) { }
    }
}
