// Stand-in for the ADEMOD measurement and its measurement science (assembly MeasScience): it has no
// hardware, so it acquires nothing; it names itself and reports what it is asked to do.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.Measurements;
using Xsa.Measurement.Core;

namespace Xsa.Measurement.Core
{
    /// <summary>The measurement's configuration; the stand-in has nothing to configure.</summary>
    public class MeasConfig { }
}

namespace Agilent.SA.Measurements.ADemod
{
    public enum DemodType { AM, FM, PM, FMStereo }

    public enum MarkerTrace { RfSpectrum, Demod, DemodAvg, DemodMax, DemodMin, AFSpectrum, RfEnvelope, DemodRaw }

    public enum MarkerTrace_Stereo
    {
        RFSpec, Demod, DemodAvg, DemodMax, DemodMin, SpecAnSpectrum,
        Mono_Demod, Mono_Demod_Avg, Mono_Demod_Max, Mono_Demod_Min, Mono_SA,
        Stereo_Demod, Stereo_Demod_Avg, Stereo_Demod_Max, Stereo_Demod_Min, Stereo_SA,
        Left_Demod, Left_Demod_Avg, Left_Demod_Max, Left_Demod_Min, Left_SA,
        Right_Demod, Right_Demod_Avg, Right_Demod_Max, Right_Demod_Min, Right_SA,
    }

    public class ADemodMeasurement : IMeasurement
    {
        public ADemodMeasurement(DemodType type, string name, IApplication application, MeasConfig config)
        {
            Name = name;
        }

        public string Name { get; }
        public string ScpiName { get { return Name; } }

        /// <summary>Ties the measurement to its measurement science; the stand-in has none to tie.</summary>
        public void ConstructRelationWithMac(string version, Assembly science) { }

        public void RunAutoScale()
        {
            Console.Out.WriteLine(Name + ": autoscaled");
        }
    }

    /// <summary>The licences the measurement checks, asked of the platform's licence handler.</summary>
    public class LicenseUtils
    {
        /// <summary>Told whether the control-restriction licence is held; the stand-in restricts no control.</summary>
        public LicenseUtils(bool controlRestricted) { }

        public static bool IsOptionAFPLicensed
        {
            get { return LicenseHandlerHelper.GetLicenseHandler().GetLicenseInfo("AFP")?.State == true; }
        }
    }

    /// <summary>The measurement's display: a labelled panel, since there is no trace to draw.</summary>
    public class ADemodViewContainer : UserControl
    {
        public ADemodViewContainer(IMeasurement measurement)
        {
            BackColor = Color.Black;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                ForeColor = Color.Yellow,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 16),
                Text = "ADEMOD " + measurement.Name + "\n(measurement stand-in: no hardware, no trace)",
            });
        }
    }

    public class FMStereoViewContainer : ADemodViewContainer
    {
        public FMStereoViewContainer(IMeasurement measurement) : base(measurement) { }
    }
}
