/*
 * Builds a multi-page soft-key menu for choosing which stereo demodulation trace is exported, and
 * stores the choice in one shared enum parameter. The constructor adds a first page from
 * InitializeMarkerTracePanel and then five more pages: MPX, Mono, Stereo, Left and Right. Each of
 * those pages is a one-of-N group of toggle keys, and every group is bound to that same parameter,
 * so picking a key on any page replaces the pick on every other page. On activation, OnActivated
 * sets the title and the help for the current page. On page 1 it also copies the selected key's
 * label into the readbacks of the five fanout keys. Per-page help IDs stay zero until
 * BindHelpContext fills them from the same array it hands out to the keys.
 */
using System;
using System.Diagnostics;
using Agilent.SA.ADemod;
using Agilent.SA.ApplicationCore;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.Automation;
using Agilent.SA.Automation.Help;
using Agilent.SA.Infrastructure;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.ADemod;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Keysight.SA.Base;
using Keysight.SA.Data.EventSystem;
using System.Collections.Generic;

namespace Agilent.SA.ADemod
{
    public partial class ADemodExportTracePanelInfo_Stereo : SoftPanelInfo
    {
        /// <summary>
        /// Kept from the constructor and used only to look up the trace-type parameter.
        /// </summary>
        IDataDictionary m_data;
        /// <summary>
        /// The one enum parameter bound by all five one-of-N groups. UpdateFanoutReadbacks compares
        /// its value against each key's ButtonData.
        /// </summary>
        IEnumParameter m_traceType;

        // Soft Key Info List
        IOneOfNFanoutSoftKeyInfo m_MPX;

        /// <summary>
        /// These fanout keys, together with m_MPX, are dereferenced by BindHelpContext and by
        /// UpdateFanoutReadbacks (when a match is found). They must therefore be set before either
        /// of those runs.
        /// </summary>
        IOneOfNFanoutSoftKeyInfo m_Mono;
        IOneOfNFanoutSoftKeyInfo m_Stereo;
        IOneOfNFanoutSoftKeyInfo m_Left;
        IOneOfNFanoutSoftKeyInfo m_Right;

        //MPX
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// MPX page keys. Pressing one writes its ButtonData into m_traceType.
        /// </summary>
        IOneOfNSelectionSoftKeyInfo m_RfSpectrum;
        IOneOfNSelectionSoftKeyInfo m_MPXDemod;
        IOneOfNSelectionSoftKeyInfo m_MPXDemodAvg;
        IOneOfNSelectionSoftKeyInfo m_MPXDemodMax;
        IOneOfNSelectionSoftKeyInfo m_MPXDemodMin;
        IOneOfNSelectionSoftKeyInfo m_MPXSpectrum;

        //Mono
        IOneOfNSelectionSoftKeyInfo m_MonoDemod;

        /// <summary>
        /// Mono page keys, following the same pattern as the MPX keys but with no RF Spectrum
        /// entry.
        /// </summary>
        IOneOfNSelectionSoftKeyInfo m_MonoDemodAvg;
        IOneOfNSelectionSoftKeyInfo m_MonoDemodMax;
        IOneOfNSelectionSoftKeyInfo m_MonoDemodMin;
        IOneOfNSelectionSoftKeyInfo m_MonoSpectrum;

        //Stereo
        IOneOfNSelectionSoftKeyInfo m_StereoDemod;

        /// <summary>
        /// Stereo page keys, five in all like the Mono group.
        /// </summary>
        IOneOfNSelectionSoftKeyInfo m_StereoDemodAvg;
        IOneOfNSelectionSoftKeyInfo m_StereoDemodMax;
        IOneOfNSelectionSoftKeyInfo m_StereoDemodMin;
        IOneOfNSelectionSoftKeyInfo m_StereoSpectrum;

        //Left
        IOneOfNSelectionSoftKeyInfo m_LeftDemod;

        /// <summary>
        /// Left page keys, five in all.
        /// </summary>
        IOneOfNSelectionSoftKeyInfo m_LeftDemodAvg;
        IOneOfNSelectionSoftKeyInfo m_LeftDemodMax;
        IOneOfNSelectionSoftKeyInfo m_LeftDemodMin;
        IOneOfNSelectionSoftKeyInfo m_LeftSpectrum;

        //Right
        IOneOfNSelectionSoftKeyInfo m_RightDemod;

        /// <summary>
        /// Right page keys, five in all.
        /// </summary>
        IOneOfNSelectionSoftKeyInfo m_RightDemodAvg;
        IOneOfNSelectionSoftKeyInfo m_RightDemodMax;
        IOneOfNSelectionSoftKeyInfo m_RightDemodMin;
        IOneOfNSelectionSoftKeyInfo m_RightSpectrum;

        /// <summary>
        /// Index 0 holds help for page 1, and indexes 1 to 5 hold help for the MPX, Mono, Stereo,
        /// Left and Right pages in that order. Every entry is zero until BindHelpContext receives a
        /// long enough array.
        /// </summary>
        int[] PageHelpIDs = new int[6];

        /// <summary>
        /// If args[0] is an EventHandler, it is called once with this panel, and only after every
        /// page has been built.
        /// </summary>
        public ADemodExportTracePanelInfo_Stereo(IDataDictionary data, object[] args)
            : base(data, args)
        {
            _morePageAuto = false;

            // Initial help for the panel. OnActivated overwrites it on pages 2 to 6, while page 1
            // sets the help of the underlying SoftPanel instead.
            HelpContext = 27297;

            m_data = data;
            // Must be fetched before the Initialize calls below, because each of them binds its
            // group to this same object.
            m_traceType = m_data.SafeGet<IEnumParameter>("ExportTraceType_Stereo");
            // OnActivated runs on activation to refresh the title, the help and the readbacks.
            ActiveContext = new EventHandler(OnActivated);

            // The order of these calls fixes the CurrentPage numbers that OnActivated switches on:
            // 1 first page, 2 MPX, 3 Mono, 4 Stereo, 5 Left, 6 Right. Reordering them requires
            // changing that switch and the PageHelpIDs indexes.
            InitializeMarkerTracePanel();
            AddPageBreak();
            InitializeMPXPanel();
            AddPageBreak();
            InitializeMonoPanel();
            AddPageBreak();
            InitializeStereoPanel();
            AddPageBreak();
            InitializeLeftPanel();
            AddPageBreak();
            InitializeRightPanel();
           

            SkipLogging = true;
            // Optional callback that hands the finished panel back to its creator. A missing, null
            // or non-EventHandler first argument is ignored without error.
            if (args != null && args.Length > 0 && args[0] != null)
            {
                EventHandler del = args[0] as EventHandler;
                if (del != null)
                {
                    del(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Builds six keys at positions 0 to 5, puts them in one group bound to m_traceType, and
        /// adds them to the current page.
        /// </summary>
        private void InitializeMPXPanel()
        {
            // create soft-keys
            m_RfSpectrum = SoftKeyInfoFactory.CreateInstance(m_RfSpectrum);
            // LabelText1 names the group and LabelText2 names the trace kind. LabelText2 is the
            // text that UpdateFanoutReadbacks later shows as Readback1.
            m_RfSpectrum.ButtonStyle = ImmediateActionStyle.Toggle;
            m_RfSpectrum.LabelText1 = "MPX";
            m_RfSpectrum.LabelText2 = "RF Spectrum";
            // ButtonData is both the value written to m_traceType and the value compared against
            // it. If two keys shared a value, the later key in InfoList would be the one reported.
            m_RfSpectrum.ButtonData = MarkerTrace_Stereo.RFSpec;
            // Every selection key in this panel uses the same ReturnToPrevious branch.
            // UpdateFanoutReadbacks later looks for the matching AtReturnToPrevious state on the
            // fanout keys.
            m_RfSpectrum.BranchContext = SoftPanelInfo.ReturnToPrevious;
            // Slot on this page. MPX uses slots 0 to 5, and the other pages use 0 to 4.
            m_RfSpectrum.Position = 0;

            m_MPXDemod = SoftKeyInfoFactory.CreateInstance(m_MPXDemod);
            m_MPXDemod.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MPXDemod.LabelText1 = "MPX";
            m_MPXDemod.LabelText2 = "Demod";
            m_MPXDemod.ButtonData = MarkerTrace_Stereo.Demod;
            m_MPXDemod.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MPXDemod.Position = 1;

            m_MPXDemodAvg = SoftKeyInfoFactory.CreateInstance(m_MPXDemodAvg);
            m_MPXDemodAvg.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MPXDemodAvg.LabelText1 = "MPX";
            m_MPXDemodAvg.LabelText2 = "Demod Avg";
            m_MPXDemodAvg.ButtonData = MarkerTrace_Stereo.DemodAvg;
            m_MPXDemodAvg.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MPXDemodAvg.Position = 2;

            m_MPXDemodMax = SoftKeyInfoFactory.CreateInstance(m_MPXDemodMax);
            m_MPXDemodMax.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MPXDemodMax.LabelText1 = "MPX";
            m_MPXDemodMax.LabelText2 = "Demod Max";
            m_MPXDemodMax.ButtonData = MarkerTrace_Stereo.DemodMax;
            m_MPXDemodMax.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MPXDemodMax.Position = 3;

            m_MPXDemodMin = SoftKeyInfoFactory.CreateInstance(m_MPXDemodMin);
            m_MPXDemodMin.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MPXDemodMin.LabelText1 = "MPX";
            m_MPXDemodMin.LabelText2 = "Demod Min";
            m_MPXDemodMin.ButtonData = MarkerTrace_Stereo.DemodMin;
            m_MPXDemodMin.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MPXDemodMin.Position = 4;

            m_MPXSpectrum = SoftKeyInfoFactory.CreateInstance(m_MPXSpectrum);
            m_MPXSpectrum.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MPXSpectrum.LabelText1 = "MPX";
            m_MPXSpectrum.LabelText2 = "AF Spectrum";
            m_MPXSpectrum.ButtonData = MarkerTrace_Stereo.SpecAnSpectrum;
            m_MPXSpectrum.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MPXSpectrum.Position = 5;

            // create tray

            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(m_RfSpectrum,
                                                        m_MPXDemod,
                                                        m_MPXDemodAvg,
                                                        m_MPXDemodMax,
                                                        m_MPXDemodMin,
                                                        m_MPXSpectrum);
            // Ties this group's selection to the shared parameter. Because all five groups bind
            // the same object, only one key across all pages can match its value.
            oneOfNInfoList.BindParameter = m_traceType;

            // Each page registers its own group, which gives five groups in the collection over
            // one parameter.
            OneOfNInfoListCollection.Add(oneOfNInfoList);

            // Added after the preceding AddPageBreak. The Add order also sets the order of
            // InfoList, which UpdateFanoutReadbacks scans.
            Add(m_RfSpectrum);
            Add(m_MPXDemod);
            Add(m_MPXDemodAvg);
            Add(m_MPXDemodMax);
            Add(m_MPXDemodMin);
            Add(m_MPXSpectrum);
        }

        /// <summary>
        /// Same pattern as the MPX page: five keys at positions 0 to 4, each carrying a Mono value
        /// of MarkerTrace_Stereo.
        /// </summary>
        private void InitializeMonoPanel()
        {
            // create soft-keys
            m_MonoDemod = SoftKeyInfoFactory.CreateInstance(m_MonoDemod);
            m_MonoDemod.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MonoDemod.LabelText1 = "Mono (L+R)";
            m_MonoDemod.LabelText2 = "Demod";
            m_MonoDemod.ButtonData = MarkerTrace_Stereo.Mono_Demod;
            m_MonoDemod.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MonoDemod.Position = 0;

            m_MonoDemodAvg = SoftKeyInfoFactory.CreateInstance(m_MonoDemodAvg);
            m_MonoDemodAvg.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MonoDemodAvg.LabelText1 = "Mono (L+R)";
            m_MonoDemodAvg.LabelText2 = "Demod Avg";
            m_MonoDemodAvg.ButtonData = MarkerTrace_Stereo.Mono_Demod_Avg;
            m_MonoDemodAvg.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MonoDemodAvg.Position = 1;

            m_MonoDemodMax = SoftKeyInfoFactory.CreateInstance(m_MonoDemodMax);
            m_MonoDemodMax.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MonoDemodMax.LabelText1 = "Mono (L+R)";
            m_MonoDemodMax.LabelText2 = "Demod Max";
            m_MonoDemodMax.ButtonData = MarkerTrace_Stereo.Mono_Demod_Max;
            m_MonoDemodMax.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MonoDemodMax.Position = 2;

            m_MonoDemodMin = SoftKeyInfoFactory.CreateInstance(m_MonoDemodMin);
            m_MonoDemodMin.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MonoDemodMin.LabelText1 = "Mono (L+R)";
            m_MonoDemodMin.LabelText2 = "Demod Min";
            m_MonoDemodMin.ButtonData = MarkerTrace_Stereo.Mono_Demod_Min;
            m_MonoDemodMin.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MonoDemodMin.Position = 3;

            m_MonoSpectrum = SoftKeyInfoFactory.CreateInstance(m_MonoSpectrum);
            m_MonoSpectrum.ButtonStyle = ImmediateActionStyle.Toggle;
            m_MonoSpectrum.LabelText1 = "Mono (L+R)";
            m_MonoSpectrum.LabelText2 = "AF Spectrum";
            m_MonoSpectrum.ButtonData = MarkerTrace_Stereo.Mono_SA;
            m_MonoSpectrum.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_MonoSpectrum.Position = 4;

            // create tray

            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(m_MonoDemod,
                                                        m_MonoDemodAvg,
                                                        m_MonoDemodMax,
                                                        m_MonoDemodMin,
                                                        m_MonoSpectrum);
            // Same shared parameter as the other groups, so picking a Mono key clears the pick on
            // every other page.
            oneOfNInfoList.BindParameter = m_traceType;

            OneOfNInfoListCollection.Add(oneOfNInfoList);

            Add(m_MonoDemod);
            Add(m_MonoDemodAvg);
            Add(m_MonoDemodMax);
            Add(m_MonoDemodMin);
            Add(m_MonoSpectrum);
        }

        /// <summary>
        /// Same pattern again for the Stereo (L-R) values, five keys at positions 0 to 4.
        /// </summary>
        private void InitializeStereoPanel()
        {
            // create soft-keys
            m_StereoDemod = SoftKeyInfoFactory.CreateInstance(m_StereoDemod);
            m_StereoDemod.ButtonStyle = ImmediateActionStyle.Toggle;
            m_StereoDemod.LabelText1 = "Stereo (L-R)";
            m_StereoDemod.LabelText2 = "Demod";
            m_StereoDemod.ButtonData = MarkerTrace_Stereo.Stereo_Demod;
            m_StereoDemod.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_StereoDemod.Position = 0;

            m_StereoDemodAvg = SoftKeyInfoFactory.CreateInstance(m_StereoDemodAvg);
            m_StereoDemodAvg.ButtonStyle = ImmediateActionStyle.Toggle;
            m_StereoDemodAvg.LabelText1 = "Stereo (L-R)";
            m_StereoDemodAvg.LabelText2 = "Demod Avg";
            m_StereoDemodAvg.ButtonData = MarkerTrace_Stereo.Stereo_Demod_Avg;
            m_StereoDemodAvg.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_StereoDemodAvg.Position = 1;

            m_StereoDemodMax = SoftKeyInfoFactory.CreateInstance(m_StereoDemodMax);
            m_StereoDemodMax.ButtonStyle = ImmediateActionStyle.Toggle;
            m_StereoDemodMax.LabelText1 = "Stereo (L-R)";
            m_StereoDemodMax.LabelText2 = "Demod Max";
            m_StereoDemodMax.ButtonData = MarkerTrace_Stereo.Stereo_Demod_Max;
            m_StereoDemodMax.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_StereoDemodMax.Position = 2;

            m_StereoDemodMin = SoftKeyInfoFactory.CreateInstance(m_StereoDemodMin);
            m_StereoDemodMin.ButtonStyle = ImmediateActionStyle.Toggle;
            m_StereoDemodMin.LabelText1 = "Stereo (L-R)";
            m_StereoDemodMin.LabelText2 = "Demod Min";
            m_StereoDemodMin.ButtonData = MarkerTrace_Stereo.Stereo_Demod_Min;
            m_StereoDemodMin.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_StereoDemodMin.Position = 3;

            m_StereoSpectrum = SoftKeyInfoFactory.CreateInstance(m_StereoSpectrum);
            m_StereoSpectrum.ButtonStyle = ImmediateActionStyle.Toggle;
            m_StereoSpectrum.LabelText1 = "Stereo (L-R)";
            m_StereoSpectrum.LabelText2 = "AF Spectrum";
            m_StereoSpectrum.ButtonData = MarkerTrace_Stereo.Stereo_SA;
            m_StereoSpectrum.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_StereoSpectrum.Position = 4;

            // create tray

            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(m_StereoDemod,
                                                        m_StereoDemodAvg,
                                                        m_StereoDemodMax,
                                                        m_StereoDemodMin,
                                                        m_StereoSpectrum);
            oneOfNInfoList.BindParameter = m_traceType;

            OneOfNInfoListCollection.Add(oneOfNInfoList);

            Add(m_StereoDemod);
            Add(m_StereoDemodAvg);
            Add(m_StereoDemodMax);
            Add(m_StereoDemodMin);
            Add(m_StereoSpectrum);
        }

        /// <summary>
        /// Same pattern for the Left values, five keys at positions 0 to 4.
        /// </summary>
        private void InitializeLeftPanel()
        {
            // create soft-keys
            m_LeftDemod = SoftKeyInfoFactory.CreateInstance(m_LeftDemod);
            m_LeftDemod.ButtonStyle = ImmediateActionStyle.Toggle;
            m_LeftDemod.LabelText1 = "Left";
            m_LeftDemod.LabelText2 = "Demod";
            m_LeftDemod.ButtonData = MarkerTrace_Stereo.Left_Demod;
            m_LeftDemod.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_LeftDemod.Position = 0;

            m_LeftDemodAvg = SoftKeyInfoFactory.CreateInstance(m_LeftDemodAvg);
            m_LeftDemodAvg.ButtonStyle = ImmediateActionStyle.Toggle;
            m_LeftDemodAvg.LabelText1 = "Left";
            m_LeftDemodAvg.LabelText2 = "Demod Avg";
            m_LeftDemodAvg.ButtonData = MarkerTrace_Stereo.Left_Demod_Avg;
            m_LeftDemodAvg.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_LeftDemodAvg.Position = 1;

            m_LeftDemodMax = SoftKeyInfoFactory.CreateInstance(m_LeftDemodMax);
            m_LeftDemodMax.ButtonStyle = ImmediateActionStyle.Toggle;
            m_LeftDemodMax.LabelText1 = "Left";
            m_LeftDemodMax.LabelText2 = "Demod Max";
            m_LeftDemodMax.ButtonData = MarkerTrace_Stereo.Left_Demod_Max;
            m_LeftDemodMax.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_LeftDemodMax.Position = 2;

            m_LeftDemodMin = SoftKeyInfoFactory.CreateInstance(m_LeftDemodMin);
            m_LeftDemodMin.ButtonStyle = ImmediateActionStyle.Toggle;
            m_LeftDemodMin.LabelText1 = "Left";
            m_LeftDemodMin.LabelText2 = "Demod Min";
            m_LeftDemodMin.ButtonData = MarkerTrace_Stereo.Left_Demod_Min;
            m_LeftDemodMin.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_LeftDemodMin.Position = 3;

            m_LeftSpectrum = SoftKeyInfoFactory.CreateInstance(m_LeftSpectrum);
            m_LeftSpectrum.ButtonStyle = ImmediateActionStyle.Toggle;
            m_LeftSpectrum.LabelText1 = "Left";
            m_LeftSpectrum.LabelText2 = "AF Spectrum";
            m_LeftSpectrum.ButtonData = MarkerTrace_Stereo.Left_SA;
            m_LeftSpectrum.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_LeftSpectrum.Position = 4;

            // create tray

            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(m_LeftDemod,
                                                        m_LeftDemodAvg,
                                                        m_LeftDemodMax,
                                                        m_LeftDemodMin,
                                                        m_LeftSpectrum);
            oneOfNInfoList.BindParameter = m_traceType;

            OneOfNInfoListCollection.Add(oneOfNInfoList);

            Add(m_LeftDemod);
            Add(m_LeftDemodAvg);
            Add(m_LeftDemodMax);
            Add(m_LeftDemodMin);
            Add(m_LeftSpectrum);
        }

        /// <summary>
        /// Same pattern for the Right values. This is the last page, numbered 6 in OnActivated.
        /// </summary>
        private void InitializeRightPanel()
        {
            // create soft-keys
            m_RightDemod = SoftKeyInfoFactory.CreateInstance(m_RightDemod);
            m_RightDemod.ButtonStyle = ImmediateActionStyle.Toggle;
            m_RightDemod.LabelText1 = "Right";
            m_RightDemod.LabelText2 = "Demod";
            m_RightDemod.ButtonData = MarkerTrace_Stereo.Right_Demod;
            m_RightDemod.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RightDemod.Position = 0;

            m_RightDemodAvg = SoftKeyInfoFactory.CreateInstance(m_RightDemodAvg);
            m_RightDemodAvg.ButtonStyle = ImmediateActionStyle.Toggle;
            m_RightDemodAvg.LabelText1 = "Right";
            m_RightDemodAvg.LabelText2 = "Demod Avg";
            m_RightDemodAvg.ButtonData = MarkerTrace_Stereo.Right_Demod_Avg;
            m_RightDemodAvg.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RightDemodAvg.Position = 1;

            m_RightDemodMax = SoftKeyInfoFactory.CreateInstance(m_RightDemodMax);
            m_RightDemodMax.ButtonStyle = ImmediateActionStyle.Toggle;
            m_RightDemodMax.LabelText1 = "Right";
            m_RightDemodMax.LabelText2 = "Demod Max";
            m_RightDemodMax.ButtonData = MarkerTrace_Stereo.Right_Demod_Max;
            m_RightDemodMax.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RightDemodMax.Position = 2;

            m_RightDemodMin = SoftKeyInfoFactory.CreateInstance(m_RightDemodMin);
            m_RightDemodMin.ButtonStyle = ImmediateActionStyle.Toggle;
            m_RightDemodMin.LabelText1 = "Right";
            m_RightDemodMin.LabelText2 = "Demod Min";
            m_RightDemodMin.ButtonData = MarkerTrace_Stereo.Right_Demod_Min;
            m_RightDemodMin.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RightDemodMin.Position = 3;

            m_RightSpectrum = SoftKeyInfoFactory.CreateInstance(m_RightSpectrum);
            m_RightSpectrum.ButtonStyle = ImmediateActionStyle.Toggle;
            m_RightSpectrum.LabelText1 = "Right";
            m_RightSpectrum.LabelText2 = "AF Spectrum";
            m_RightSpectrum.ButtonData = MarkerTrace_Stereo.Right_SA;
            m_RightSpectrum.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_RightSpectrum.Position = 4;

            // create tray

            OneOfNInfoList oneOfNInfoList = new OneOfNInfoList(m_RightDemod,
                                                        m_RightDemodAvg,
                                                        m_RightDemodMax,
                                                        m_RightDemodMin,
                                                        m_RightSpectrum);
            oneOfNInfoList.BindParameter = m_traceType;

            OneOfNInfoListCollection.Add(oneOfNInfoList);

            Add(m_RightDemod);
            Add(m_RightDemodAvg);
            Add(m_RightDemodMax);
            Add(m_RightDemodMin);
            Add(m_RightSpectrum);
        }

        /// <summary>
        /// Sets the title and the help for the page now shown. Any page number not matched by a
        /// case, including 6, 0 or anything larger, falls to the default and uses the Right page's
        /// ID.
        /// </summary>
        private void OnActivated(object sender, EventArgs ea)
        {
            this.Title = "Trace";
            switch (CurrentPage)
            {
                case 1:
                    // Readbacks are refreshed only when page 1 is active.
                    UpdateFanoutReadbacks();
                    // Page 1 sets the help of the underlying SoftPanel, unlike the other pages,
                    // which set this panel's HelpContext.
                    base.SoftPanel.HelpContext = PageHelpIDs[0];
                    break;
                case 2:
                    HelpContext = PageHelpIDs[1];
                    break;
                case 3:
                    HelpContext = PageHelpIDs[2];
                    break;
                case 4:
                    HelpContext = PageHelpIDs[3];
                    break;
                case 5:
                    HelpContext = PageHelpIDs[4];
                    break;
                default:
                    HelpContext = PageHelpIDs[5];
                    break;
            }
        }

        /// <summary>
        /// Finds the selection key whose ButtonData equals the current trace type, then shows that
        /// key's labels under each fanout key that is in the return state. For example, with the
        /// parameter at Mono_Demod_Avg, info becomes m_MonoDemodAvg and Readback1 becomes "Demod
        /// Avg".
        /// </summary>
        private void UpdateFanoutReadbacks()
        {
            IOneOfNSelectionSoftKeyInfo info = null;

            // The loop never breaks, so the last match in InfoList wins. Entries that are not
            // selection keys fail the cast and are skipped.
            foreach (object trayObject in this.InfoList)
            {
                IOneOfNSelectionSoftKeyInfo tempInfo = trayObject as IOneOfNSelectionSoftKeyInfo;
                // Equals is called on the parameter value, so boxed enum values are compared by
                // value rather than by reference.
                if (tempInfo != null && this.m_traceType.Value.Equals(tempInfo.ButtonData) == true)
                {
                    info = tempInfo;
                }
            }

            // If nothing matches, every readback keeps its current text.
            if (info != null)
            {
                // The array is built here, so all five fanout fields must be non-null by this
                // point.
                IOneOfNFanoutSoftKeyInfo[] fanoutsoftkeys = new IOneOfNFanoutSoftKeyInfo[] { m_MPX, m_Mono, m_Stereo, m_Left, m_Right };

                foreach (var skey in fanoutsoftkeys)
                {
                    // A fanout key that has no on-screen soft key attached is skipped.
                    if (skey.SoftKey != null)
                    {
                        // Copies the live key state into the info object. The cast requires the
                        // soft key to be a SoftKeyBase.
                        skey.KeyState = ((SoftKeyBase)skey.SoftKey).KeyState;
                        // Only keys in the AtReturnToPrevious state receive readbacks. Other keys
                        // keep whatever they showed before.
                        if (skey.KeyState == SoftKeyStates.AtReturnToPrevious && info != null)
                        {
                            skey.Readback1 = info.LabelText2;
                            // None of this panel's Initialize methods sets LabelText3 on a
                            // selection key, so Readback2 receives whatever that property holds by
                            // default.
                            skey.Readback2 = info.LabelText3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ids[0] goes to page 1, and ids[1] through ids[31] go to the 31 keys in the listed order,
        /// each fanout key followed by its group. So m_MPX gets ids[1], m_Mono ids[8], m_Stereo
        /// ids[14], m_Left ids[20] and m_Right ids[26]. A null array, or one with 16 or fewer
        /// entries, changes nothing.
        /// </summary>
        public virtual void BindHelpContext(int[] ids)
        {
            // The loop below reads up to ids[31], so a full binding takes 32 entries.
            if (ids != null && ids.Length > 16)
            {
                ISoftKeyInfo[] keys = new ISoftKeyInfo[]{
                                    this.m_MPX
                                    ,this.m_RfSpectrum
                                    ,this.m_MPXDemod
                                    ,this.m_MPXDemodAvg
                                    ,this.m_MPXDemodMax
                                    ,this.m_MPXDemodMin
                                    ,this.m_MPXSpectrum
                                    ,this.m_Mono
                                    ,this.m_MonoDemod
                                    ,this.m_MonoDemodAvg
                                    ,this.m_MonoDemodMax
                                    ,this.m_MonoDemodMin
                                    ,this.m_MonoSpectrum
                                    ,this.m_Stereo
                                    ,this.m_StereoDemod
                                    ,this.m_StereoDemodAvg
                                    ,this.m_StereoDemodMax
                                    ,this.m_StereoDemodMin
                                    ,this.m_StereoSpectrum
                                    ,this.m_Left
                                    ,this.m_LeftDemod
                                    ,this.m_LeftDemodAvg
                                    ,this.m_LeftDemodMax
                                    ,this.m_LeftDemodMin
                                    ,this.m_LeftSpectrum
                                    ,this.m_Right
                                    ,this.m_RightDemod
                                    ,this.m_RightDemodAvg
                                    ,this.m_RightDemodMax
                                    ,this.m_RightDemodMin
                                    ,this.m_RightSpectrum
                                    };
                this.PageHelpIDs[0] = ids[0];
                // Starts at 1 because ids[0] has already been used for page 1.
                int loop = 1;
                foreach (ISoftKeyInfo key in keys)
                {
                    // Each key takes the next ID in turn, so inserting a key in the list shifts
                    // every later key's ID by one.
                    key.HelpContext = ids[loop++];
                }
                // Pages 2 to 6 reuse the help ID just given to the fanout key of the same group,
                // so OnActivated shows that ID on the group's page.
                this.PageHelpIDs[1] = this.m_MPX.HelpContext;
                this.PageHelpIDs[2] = this.m_Mono.HelpContext;
                this.PageHelpIDs[3] = this.m_Stereo.HelpContext;
                this.PageHelpIDs[4] = this.m_Left.HelpContext;
                this.PageHelpIDs[5] = this.m_Right.HelpContext;
            }
        }

        /// <summary>
        /// Disposes the component container only when disposing is true and the container exists.
        /// The base class is always called afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
