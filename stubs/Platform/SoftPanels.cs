// Stand-in for the instrument platform: soft keys, soft panels and the soft-key column.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Keysight.SA.Data;

namespace Agilent.SA.AppCommon
{
    /// <summary>
    /// Imitates an instrument's soft-key column with Windows Forms: a SoftPanelContainer shows one
    /// SoftPanel, or one SoftPanelInfo drawn through an InfoSoftPanel, at a time. It keeps a
    /// history stack so a page can be left and returned to. Each history entry holds the activation
    /// info when there is one, so that page is built anew on return; otherwise it holds the panel
    /// object itself. An InfoSoftPanel draws only the info's current page, one SoftKeyBase per
    /// visible key, placed 95 pixels apart by position. When the info has more than one page, it
    /// adds a More key at position 6 that cycles through the pages. A key press works in this
    /// order: a disabled key only raises DisabledClick. Otherwise the press writes the key's
    /// ButtonData to every bound one-of-N parameter that holds the key, then runs Click. If the
    /// page is still shown, it then opens a fan-out page, goes back, follows the key's branch, or
    /// redraws. Leaving a panel info disconnects and disposes it.
    /// </summary>
    public enum SoftKeyStates { Normal, Inactive, Highlighted, LitLatched, AtReturnToPrevious }
    public enum SoftKeyPosition { NorthElevenOClock, Posn2, Posn3, Posn4, Posn5, Posn6 }
    public enum BranchStyle { Indirect, OneOfN, Normal }
    public enum ImmediateActionStyle { UnmodeWithGear, Toggle, Normal }
    public enum DataFileType { TraceData, Citi }
    public enum SaveRecallPanelType { SaveAs, Recall }

    public static class AppHelpProvider
    {
        /// <summary>True while help mode is on.</summary>
        public static bool State { get; set; }
    }

    /// <summary>How to build a panel: its type and the arguments after the data dictionary.</summary>
    public class SoftPanelActivationInfo
    {
        public SoftPanelActivationInfo(Type panelType) : this(panelType, null) { }

        public SoftPanelActivationInfo(Type panelType, object[] args)
        {
            PanelType = panelType;
            Args = args;
        }

        public Type PanelType { get; }
        public object[] Args { get; }
    }

    public interface ISaveRecallUI
    {
        void Register(SaveRecallPanelType type, string appName, UserControl panel);
        void Register(SaveRecallPanelType type, string appName, SoftPanelActivationInfo panel);
    }

    /// <summary>A key drawn as a plain button: its labels, and a colour for its state.</summary>
    public class SoftKeyBase : Button
    {
        private string m_labelText1;
        private string m_supplementalText;
        private SoftKeyStates m_keyState;

        public SoftKeyBase()
        {
            Size = new Size(153, 81);
            UseMnemonic = false;
        }

        public string LabelText1 { get { return m_labelText1; } set { m_labelText1 = value; UpdateText(); } }
        public string SupplementalText { get { return m_supplementalText; } set { m_supplementalText = value; UpdateText(); } }
        public string SupplementalText2 { get; set; }

        public SoftKeyStates KeyState
        {
            get { return m_keyState; }
            set
            {
                m_keyState = value;
                BackColor = value == SoftKeyStates.Highlighted || value == SoftKeyStates.LitLatched ? Color.LightSteelBlue : SystemColors.Control;
            }
        }

        public object ButtonData { get; set; }
        public SoftPanelActivationInfo BranchContextInfo { get; set; }
        public SoftPanel BranchContext { get; set; }
        public SoftKeyPosition Position { get; set; }
        public int HelpContext { get; set; }
        public string Hint { get; set; }
        public string DataText { get; set; }
        public bool BoolEnabled { get; set; }
        public bool BoolValue { get; set; }
        public bool DataEnabled { get; set; }
        public bool EnumEnabled { get; set; }
        public object EnumValue { get; set; }
        public bool UserEnabled { get; set; }
        public bool SelectedKeyState { get; set; }
        public IBooleanParameter SelectedBooleanParameter { get; set; }
        public IParameter SelectedDataParameter { get; set; }
        public IEnumParameter SelectedEnumParameter { get; set; }
        public IParameter SelectedStringParameter { get; set; }
        public ContentAlignment TextAlignment { get { return TextAlign; } set { TextAlign = value; } }

        protected virtual void UpdateText() { Text = LabelText1; }
    }

    public class OneOfNSelectionButton : SoftKeyBase { }

    /// <summary>A key that shows its supplemental text and opens its branch when pressed.</summary>
    public class OneOfNSelectionBranchButton : SoftKeyBase
    {
        public BranchStyle ButtonStyle { get; set; }
        public string IndirectText { get; set; }

        protected override void UpdateText() { Text = LabelText1 + "\n" + SupplementalText; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            SoftPanelContainer container = (Parent as SoftPanel)?.ParentControl as SoftPanelContainer;
            if (container == null) return;
            if (BranchContext != null) container.Show(BranchContext, null);
            else if (BranchContextInfo != null) container.SetContext(BranchContextInfo);
        }
    }

    public class OneOfNButtonCollection
    {
        private List<SoftKeyBase> m_buttons = new List<SoftKeyBase>();

        public int Count { get { return m_buttons.Count; } }
        public SoftKeyBase this[int index] { get { return m_buttons[index]; } }

        public void Add(SoftKeyBase button) { m_buttons.Add(button); }

        /// <summary>Orders the buttons by their ButtonData ids.</summary>
        public void SetOrder(params int[] ids)
        {
            m_buttons = m_buttons.OrderBy(b => Array.IndexOf(ids, b.ButtonData is int id ? id : -1)).ToList();
        }
    }

    /// <summary>A page of keys in the soft-key column, with its title drawn at the top.</summary>
    public class SoftPanel : UserControl
    {
        protected IDataDictionary m_data;

        public int HelpContext { get; set; }
        public string Title { get; set; }
        public Control ParentControl { get; set; }
        public OneOfNButtonCollection OneOfNButtonList { get; set; }

        public event EventHandler ActiveContext;
        public event EventHandler ActivePreviousContext;

        internal void RaiseActivated(bool previous)
        {
            (previous ? ActivePreviousContext : ActiveContext)?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Title != null) e.Graphics.DrawString(Title, Font, Brushes.Black, 4, 12);
        }
    }

    /// <summary>The platform's Save As panel: Meas Results, Amp Cor and Save As.</summary>
    public class SoappExportPanel : SoftPanel
    {
        protected OneOfNSelectionButton m_measResultBtn;
        protected OneOfNSelectionBranchButton m_ampcorSelectBranchBtn;
        protected SoftKeyBase m_saveAs;
        protected SoftKeyBase m_selectedButton;
        protected OneOfNButtonCollection m_oneOfNList = new OneOfNButtonCollection();
        protected ISaveRecallService m_saveRecallService;
        protected DataFileType m_dataFileType = DataFileType.TraceData;

        public SoappExportPanel(IDataDictionary data, IApplication application)
        {
            m_data = data;
            Title = "Export Data";
            m_saveRecallService = InstrumentServiceProvider.GetService<ISaveRecallService>();
            m_measResultBtn = new OneOfNSelectionButton { Name = "m_measResultBtn", LabelText1 = "Meas Results", Location = new Point(1, 40) };
            m_ampcorSelectBranchBtn = new OneOfNSelectionBranchButton { Name = "m_ampcorSelectBranchBtn", LabelText1 = "Amp Cor", Location = new Point(1, 230) };
            m_saveAs = new SoftKeyBase { Name = "m_saveAs", LabelText1 = "Save As...", Location = new Point(1, 610) };
            m_measResultBtn.Click += (sender, e) => { m_dataFileType = DataFileType.TraceData; m_selectedButton = m_measResultBtn; Invalidate(); };
            m_saveAs.Click += (sender, e) => OnClickSaveAs(sender, e);
            m_oneOfNList.Add(m_measResultBtn);
            m_oneOfNList.Add(m_ampcorSelectBranchBtn);
            m_selectedButton = m_measResultBtn;
            Controls.AddRange(new Control[] { m_measResultBtn, m_ampcorSelectBranchBtn, m_saveAs });
        }

        protected virtual void OnClickSaveAs(object sender, EventArgs e)
        {
            m_saveRecallService?.ExportAsDataToFile(DataContainerType.TraceData, 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < m_oneOfNList.Count; i++)
                m_oneOfNList[i].KeyState = m_oneOfNList[i] == m_selectedButton ? SoftKeyStates.Highlighted : SoftKeyStates.Normal;
        }
    }

    public class RecallPanel : SoftPanel
    {
        public SoftKeyBase TraceUpdateButton { get; } = new SoftKeyBase();
        public SoftKeyBase ImportDataButton { get; } = new SoftKeyBase();
    }

    public interface ISoftKeyInfo
    {
        string Name { get; set; }
        int Position { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        bool UserEnabled { get; set; }
        int HelpContext { get; set; }
        SoftKeyStates KeyState { get; set; }
        string LabelText1 { get; set; }
        string LabelText2 { get; set; }
        string LabelText3 { get; set; }
        string SupplementalText { get; set; }
        string SupplementalText2 { get; set; }
        EventHandler Click { get; set; }
        EventHandler DisabledClick { get; set; }
        /// <summary>The button that shows this key, while its page is shown.</summary>
        Control SoftKey { get; }
        void SetMultilineLabels(string labels);
        void SetMultilineSupplemental(string text);
    }

    public interface IBranchInfo { SoftPanelActivationInfo BranchContext { get; set; } }
    public interface IOneOfNSelectionInfo { object ButtonData { get; set; } }
    public interface IImmediateActionSoftKeyInfo : ISoftKeyInfo { ImmediateActionStyle ButtonStyle { get; set; } }
    public interface IBranchSoftKeyInfo : ISoftKeyInfo, IBranchInfo { BranchStyle ButtonStyle { get; set; } }
    public interface IOneOfNSelectionSoftKeyInfo : IImmediateActionSoftKeyInfo, IOneOfNSelectionInfo, IBranchInfo { }
    public interface IOneOfNSelectionBranchSoftKeyInfo : IBranchSoftKeyInfo, IOneOfNSelectionInfo { }
    public interface IOneOfNBranchSoftKeyInfo : IBranchSoftKeyInfo { string Readback1 { get; set; } string Readback2 { get; set; } }
    /// <summary>A key that opens another page of its own panel.</summary>
    public interface IOneOfNFanoutSoftKeyInfo : IOneOfNBranchSoftKeyInfo { int FanoutPage { get; set; } }

    internal class SoftKeyInfo : IOneOfNSelectionSoftKeyInfo, IOneOfNSelectionBranchSoftKeyInfo, IOneOfNFanoutSoftKeyInfo
    {
        private ImmediateActionStyle m_immediateActionStyle;
        private BranchStyle m_branchStyle;

        public string Name { get; set; }
        public int Position { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool UserEnabled { get; set; }
        public int HelpContext { get; set; }
        public SoftKeyStates KeyState { get; set; }
        public string LabelText1 { get; set; }
        public string LabelText2 { get; set; }
        public string LabelText3 { get; set; }
        public string SupplementalText { get; set; }
        public string SupplementalText2 { get; set; }
        public string Readback1 { get; set; }
        public string Readback2 { get; set; }
        public EventHandler Click { get; set; }
        public EventHandler DisabledClick { get; set; }
        public Control SoftKey { get; set; }
        public object ButtonData { get; set; }
        public SoftPanelActivationInfo BranchContext { get; set; }
        public int FanoutPage { get; set; }
        ImmediateActionStyle IImmediateActionSoftKeyInfo.ButtonStyle { get { return m_immediateActionStyle; } set { m_immediateActionStyle = value; } }
        BranchStyle IBranchSoftKeyInfo.ButtonStyle { get { return m_branchStyle; } set { m_branchStyle = value; } }

        public void SetMultilineLabels(string labels)
        {
            string[] lines = labels.Split('\n');
            LabelText1 = lines[0];
            LabelText2 = lines.Length > 1 ? lines[1] : null;
            LabelText3 = lines.Length > 2 ? lines[2] : null;
        }

        public void SetMultilineSupplemental(string text)
        {
            string[] lines = text.Split('\n');
            SupplementalText = lines[0];
            SupplementalText2 = lines.Length > 1 ? lines[1] : null;
        }

        /// <summary>What the key's button shows: labels, supplemental text and readbacks, a line each.</summary>
        internal string Text
        {
            get
            {
                return string.Join("\n", new[] { LabelText1, LabelText2, LabelText3, SupplementalText, SupplementalText2, Readback1, Readback2 }
                    .Where(s => !string.IsNullOrEmpty(s)));
            }
        }
    }

    public static class SoftKeyInfoFactory
    {
        /// <summary>A new key for the declared key type of the (still null) field handed in.</summary>
        public static T CreateInstance<T>(T declared) where T : class, ISoftKeyInfo
        {
            return (T)(object)new SoftKeyInfo();
        }
    }

    /// <summary>Keys of which one is selected: the one whose ButtonData equals the bound parameter's value.</summary>
    public class OneOfNInfoList
    {
        private readonly IOneOfNSelectionInfo[] m_infos;

        public OneOfNInfoList(params IOneOfNSelectionInfo[] infos) { m_infos = infos; }

        public IParameter BindParameter { get; set; }

        internal bool Contains(object key) { return m_infos.Contains(key); }

        internal bool IsSelected(object key)
        {
            return BindParameter != null && Contains(key) && Equals(BindParameter.ObjectValue, ((IOneOfNSelectionInfo)key).ButtonData);
        }
    }

    /// <summary>A panel described by its keys, page by page; the column draws its current page.</summary>
    public class SoftPanelInfo : IDisposable
    {
        public static readonly SoftPanelActivationInfo ReturnToPrevious = new SoftPanelActivationInfo(null);

        protected IDataDictionary _dataDictionary;
        protected bool _morePageAuto = true;
        private readonly List<List<ISoftKeyInfo>> m_pages = new List<List<ISoftKeyInfo>> { new List<ISoftKeyInfo>() };

        public SoftPanelInfo(IDataDictionary data) : this(data, null) { }

        public SoftPanelInfo(IDataDictionary data, object[] args)
        {
            _dataDictionary = data;
            CurrentPage = 1;
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public int HelpContext { get; set; }
        public bool SkipLogging { get; set; }
        public int CurrentPage { get; internal set; }
        public EventHandler ActiveContext { get; set; }
        public List<OneOfNInfoList> OneOfNInfoListCollection { get; } = new List<OneOfNInfoList>();
        public List<ISoftKeyInfo> InfoList { get; } = new List<ISoftKeyInfo>();
        public SoftPanel SoftPanel { get; internal set; }
        public Control ParentControl { get; internal set; }
        internal int PageCount { get { return m_pages.Count; } }
        internal bool MorePageAuto { get { return _morePageAuto; } }
        internal List<ISoftKeyInfo> PageKeys { get { return m_pages[CurrentPage - 1]; } }
        /// <summary>The fan-out key whose page is shown, and the page it was pressed on.</summary>
        internal IOneOfNFanoutSoftKeyInfo FanoutKey { get; set; }
        internal int FanoutReturnPage { get; set; }

        public void Add(ISoftKeyInfo key)
        {
            m_pages[m_pages.Count - 1].Add(key);
            InfoList.Add(key);
        }

        public void AddPageBreak() { m_pages.Add(new List<ISoftKeyInfo>()); }

        public void Previous() { (ParentControl as SoftPanelContainer)?.Previous(); }

        protected virtual void ConnectEvents() { }

        protected virtual void DisconnectEvents() { }

        internal void Connect(bool connect)
        {
            if (connect) ConnectEvents();
            else DisconnectEvents();
        }

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>The platform's recall-state panel.</summary>
    public class RecallStatePanelInfo : SoftPanelInfo
    {
        public RecallStatePanelInfo(IDataDictionary data) : base(data) { Title = "Recall State"; }
    }

    /// <summary>The platform's mode-setup panel; the handler handed in is raised when it is shown.</summary>
    public class ModeSetupPanelBaseInfo : SoftPanelInfo
    {
        public ModeSetupPanelBaseInfo(IDataDictionary data, object[] args) : base(data, args)
        {
            Title = "Mode Setup";
            if (args != null && args.Length > 0) ActiveContext = args[0] as EventHandler;
        }
    }

    public class AppPanelProvider
    {
        private readonly List<SoftPanel> m_panels = new List<SoftPanel>();

        public void Add(SoftPanel panel) { m_panels.Add(panel); }

        public SoftPanel this[Type type] { get { return m_panels.FirstOrDefault(p => p.GetType() == type); } }
    }

    /// <summary>
    /// The soft-key column: shows one panel at a time and keeps the way back. A panel info is built
    /// again from its activation info when the column goes back to it.
    /// </summary>
    public class SoftPanelContainer : Panel
    {
        private readonly IDataDictionary m_data;
        private readonly Stack<object> m_history = new Stack<object>();
        private object m_current;
        private SoftPanelActivationInfo m_currentActivation;

        public SoftPanelContainer(IDataDictionary data)
        {
            m_data = data;
            Width = 160;
        }

        public AppPanelProvider AppPanelProvider { get; } = new AppPanelProvider();

        /// <summary>The panel or panel info shown now.</summary>
        public object Current { get { return m_current; } }

        public void SetContext(SoftPanelActivationInfo info)
        {
            object context;
            if (typeof(SoftPanel).IsAssignableFrom(info.PanelType))
                context = AppPanelProvider[info.PanelType] ?? Activator.CreateInstance(info.PanelType, m_data);
            else
                context = Activator.CreateInstance(info.PanelType, info.Args == null ? new object[] { m_data } : new object[] { m_data, info.Args });
            Show(context, info);
        }

        /// <summary>Shows a panel from a front-panel key: the way back starts anew.</summary>
        internal void ShowRoot(object context)
        {
            Reset();
            Show(context, null);
        }

        /// <summary>Empties the column and forgets the way back.</summary>
        internal void Reset()
        {
            m_history.Clear();
            ClearCurrent();
        }

        private void ClearCurrent()
        {
            LeaveCurrent();
            m_current = null;
            Controls.Clear();
        }

        internal void Show(object context, SoftPanelActivationInfo activation)
        {
            if (m_current != null)
            {
                m_history.Push((object)m_currentActivation ?? m_current);
                LeaveCurrent();
            }
            EnterContext(context, activation, false);
        }

        /// <summary>Back to the page a fan-out key was pressed on, else to the previous panel.</summary>
        public void Previous()
        {
            SoftPanelInfo info = m_current as SoftPanelInfo;
            if (info != null && info.FanoutKey != null)
            {
                IOneOfNFanoutSoftKeyInfo fanout = info.FanoutKey;
                info.CurrentPage = info.FanoutReturnPage;
                info.FanoutKey = null;
                Activate(info, fanout);
                return;
            }
            ClearCurrent();
            if (m_history.Count == 0) return;
            object previous = m_history.Pop();
            if (previous is SoftPanelActivationInfo activation) SetContext(activation);
            else EnterContext(previous, null, true);
        }

        internal void Press(SoftPanelInfo info, ISoftKeyInfo key)
        {
            if (!key.Enabled)
            {
                key.DisabledClick?.Invoke(key, EventArgs.Empty);
                return;
            }
            foreach (OneOfNInfoList list in info.OneOfNInfoListCollection)
                if (list.Contains(key) && list.BindParameter != null) list.BindParameter.ObjectValue = ((IOneOfNSelectionInfo)key).ButtonData;
            key.Click?.Invoke(key, EventArgs.Empty);
            if (m_current != info) return;
            IOneOfNFanoutSoftKeyInfo fanout = key as IOneOfNFanoutSoftKeyInfo;
            SoftPanelActivationInfo branch = ((IBranchInfo)key).BranchContext;
            if (fanout != null && fanout.FanoutPage > 0)
            {
                info.FanoutKey = fanout;
                info.FanoutReturnPage = info.CurrentPage;
                info.CurrentPage = fanout.FanoutPage;
                Activate(info, null);
            }
            else if (branch == SoftPanelInfo.ReturnToPrevious) Previous();
            else if (branch != null) SetContext(branch);
            else Activate(info, null);
        }

        internal void NextPage(SoftPanelInfo info)
        {
            info.CurrentPage = info.CurrentPage % info.PageCount + 1;
            Activate(info, null);
        }

        private void EnterContext(object context, SoftPanelActivationInfo activation, bool previous)
        {
            m_current = context;
            m_currentActivation = activation;
            SoftPanelInfo info = context as SoftPanelInfo;
            if (info != null)
            {
                info.ParentControl = this;
                info.SoftPanel = new InfoSoftPanel(this, info);
            }
            SoftPanel panel = info != null ? info.SoftPanel : (SoftPanel)context;
            panel.ParentControl = this;
            panel.Location = new Point(0, 0);
            Controls.Clear();
            Controls.Add(panel);
            info?.Connect(true);
            panel.RaiseActivated(previous);
            if (info != null) Activate(info, null);
            panel.Invalidate(true);
        }

        private void LeaveCurrent()
        {
            SoftPanelInfo info = m_current as SoftPanelInfo;
            if (info == null) return;
            info.Connect(false);
            info.Dispose();
        }

        /// <summary>Draws the info's current page, marks the fan-out key it came back from, then raises ActiveContext.</summary>
        private void Activate(SoftPanelInfo info, IOneOfNFanoutSoftKeyInfo returnedFrom)
        {
            InfoSoftPanel panel = (InfoSoftPanel)info.SoftPanel;
            panel.Render();
            if (returnedFrom?.SoftKey is SoftKeyBase button) button.KeyState = SoftKeyStates.AtReturnToPrevious;
            info.ActiveContext?.Invoke(info, EventArgs.Empty);
            panel.RefreshLabels();
        }
    }

    /// <summary>The control that shows a panel info's current page: one button a key, at its position.</summary>
    internal class InfoSoftPanel : SoftPanel
    {
        private readonly SoftPanelContainer m_container;
        private readonly SoftPanelInfo m_info;

        public InfoSoftPanel(SoftPanelContainer container, SoftPanelInfo info)
        {
            m_container = container;
            m_info = info;
            Size = new Size(156, 719);
        }

        internal void Render()
        {
            Controls.Clear();
            foreach (SoftKeyInfo key in m_info.PageKeys.Where(k => k.Visible).Cast<SoftKeyInfo>())
            {
                SoftKeyBase button = AddButton(key.Position);
                bool selected = m_info.OneOfNInfoListCollection.Any(list => list.IsSelected(key));
                button.KeyState = selected ? SoftKeyStates.Highlighted : key.FanoutPage > 0 ? SoftKeyStates.Normal : key.KeyState;
                button.Tag = key;
                button.Click += (sender, e) => m_container.Press(m_info, key);
                key.SoftKey = button;
            }
            if (m_info.PageCount > 1 && m_info.MorePageAuto)
            {
                SoftKeyBase more = AddButton(6);
                more.Text = "More\n" + m_info.CurrentPage + " of " + m_info.PageCount;
                more.Click += (sender, e) => m_container.NextPage(m_info);
            }
        }

        internal void RefreshLabels()
        {
            Title = m_info.Title;
            foreach (SoftKeyBase button in Controls.OfType<SoftKeyBase>())
            {
                if (!(button.Tag is SoftKeyInfo key)) continue;
                button.Text = key.Text;
                button.ForeColor = key.Enabled ? SystemColors.ControlText : SystemColors.GrayText;
            }
        }

        private SoftKeyBase AddButton(int position)
        {
            SoftKeyBase button = new SoftKeyBase { Location = new Point(1, 40 + 95 * position) };
            Controls.Add(button);
            return button;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RefreshLabels();
        }
    }
}
