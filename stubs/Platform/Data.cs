// Stand-in for the instrument platform: parameters, the data dictionary, instrument services.
using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.SA.Measurements;

namespace Keysight.SA.Data
{
    public enum SaveRecallType { Application, State, SavedState }

    public interface IParameter
    {
        string Key { get; set; }
        SaveRecallType SaveRecallType { get; set; }
        bool Enabled { get; set; }
        string DisabledErrorMessage { get; set; }
        bool AllowReentrantCalls { get; set; }
        /// <summary>The value as an object; a set is ignored while the parameter is disabled.</summary>
        object ObjectValue { get; set; }
        /// <summary>Back to the default value.</summary>
        void Preset();
        /// <summary>Reads a value from its SCPI text.</summary>
        object Parse(string text);
        /// <summary>The value as a SCPI answer.</summary>
        string Format();
    }

    public interface IEnumParameter : IParameter
    {
        object Value { get; set; }
        object DefaultValue { get; set; }
        IFormatProvider FormatProvider { get; set; }
        bool WrapAround { get; set; }
    }

    public interface IBooleanParameter : IParameter { bool Value { get; set; } bool DefaultValue { get; set; } }
    public interface IIntParameter : IParameter { int Value { get; set; } int DefaultValue { get; set; } }
    public interface IDoubleParameter : IParameter { double Value { get; set; } double DefaultValue { get; set; } }

    public interface IRelativeAmplitudeParameter : IDoubleParameter
    {
        IStepProvider StepProvider { get; set; }
        IStepProvider RpgProvider { get; set; }
        IQuantizationProvider EntryQuantizer { get; set; }
    }

    public abstract class ParameterBase : IParameter
    {
        public string Key { get; set; }
        public SaveRecallType SaveRecallType { get; set; } = SaveRecallType.State;
        public bool Enabled { get; set; } = true;
        public string DisabledErrorMessage { get; set; }
        public bool AllowReentrantCalls { get; set; }
        public abstract object ObjectValue { get; set; }
        public abstract void Preset();
        public abstract object Parse(string text);
        public abstract string Format();
    }

    /// <summary>A typed value with a default; a disabled parameter keeps its value.</summary>
    public class Parameter<T> : ParameterBase
    {
        private T m_value;

        public T Value
        {
            get { return m_value; }
            set { if (Enabled) m_value = value; }
        }

        public T DefaultValue { get; set; }

        public override object ObjectValue { get { return Value; } set { Value = (T)value; } }

        public override void Preset() { Value = DefaultValue; }

        public override object Parse(string text)
        {
            if (typeof(T) == typeof(bool))
            {
                switch (text.ToUpperInvariant())
                {
                    case "ON": case "1": return true;
                    case "OFF": case "0": return false;
                    default: throw new FormatException(text);
                }
            }
            return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), typeof(T), CultureInfo.InvariantCulture);
        }

        public override string Format()
        {
            if (Value is bool b) return b ? "1" : "0";
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public class BooleanParameter : Parameter<bool>, IBooleanParameter { }
    public class IntParameter : Parameter<int>, IIntParameter { }
    public class DoubleParameter : Parameter<double>, IDoubleParameter { }

    /// <summary>An amplitude whose entries are quantized by its entry quantizer.</summary>
    public class RelativeAmplitudeParameter : DoubleParameter, IRelativeAmplitudeParameter
    {
        public IStepProvider StepProvider { get; set; }
        public IStepProvider RpgProvider { get; set; }
        public IQuantizationProvider EntryQuantizer { get; set; }

        public override object Parse(string text)
        {
            double value = (double)base.Parse(text);
            return EntryQuantizer == null ? value : EntryQuantizer.Quantize(value);
        }
    }

    /// <summary>A choice among the members of T, read by member name in any case.</summary>
    public class EnumParameter<T> : ParameterBase, IEnumParameter where T : struct
    {
        private object m_value = default(T);

        public EnumParameter(bool wrapAround) : this(wrapAround, null) { }

        public EnumParameter(bool wrapAround, object formatProvider)
        {
            WrapAround = wrapAround;
            FormatProvider = formatProvider as IFormatProvider;
            DefaultValue = default(T);
        }

        public object Value
        {
            get { return m_value; }
            set { if (Enabled) m_value = Enum.ToObject(typeof(T), value); }
        }

        public object DefaultValue { get; set; }
        public IFormatProvider FormatProvider { get; set; }
        public bool WrapAround { get; set; }
        public override object ObjectValue { get { return Value; } set { Value = value; } }
        public override void Preset() { Value = DefaultValue; }
        public override object Parse(string text) { return Enum.Parse(typeof(T), text, true); }
        public override string Format() { return m_value.ToString(); }
    }

    /// <summary>An action without a value, such as autoscale.</summary>
    public class ImmediateAction
    {
        public Delegate CallbackDelegate { get; set; }

        public void Invoke() { CallbackDelegate?.DynamicInvoke(); }
    }
}

namespace Agilent.SA.InstInterfaces
{
    using Keysight.Ccl.Api;
    using Agilent.SA.Serialize;

    public enum InstrumentStyle { InstrAN }

    public interface IDataDictionary
    {
        void Add(string key, object value);
        T SafeGet<T>(string key);
        object SafeGet(string key);
        object this[string key] { get; set; }
        IEnumerable<object> Values { get; }
    }

    /// <summary>Named objects of an application or of the system; a missing key reads as null.</summary>
    public class DataDictionary : IDataDictionary
    {
        private readonly Dictionary<string, object> m_items = new Dictionary<string, object>();

        public void Add(string key, object value) { m_items[key] = value; }

        public T SafeGet<T>(string key) { return SafeGet(key) is T value ? value : default(T); }

        public object SafeGet(string key) { return m_items.TryGetValue(key, out object value) ? value : null; }

        public object this[string key] { get { return SafeGet(key); } set { m_items[key] = value; } }

        public IEnumerable<object> Values { get { return m_items.Values; } }
    }

    public static class InstrumentServiceProvider
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (s_services) return s_services.TryGetValue(typeof(T), out object service) ? (T)service : null;
        }

        public static void AddService<T>(T service) where T : class
        {
            lock (s_services) s_services[typeof(T)] = service;
        }
    }

    public interface ISystemDataService { IDataDictionary DataDictionary { get; } }

    public interface IMessageService { void PostErrorMsg(ScpiStatusNumber number, string message); }

    public interface ISaveRecallService
    {
        string GetDataDefaultDirectory(DataContainerType type, object context);
        void DoExportDataToFile(ref string fileName, DataContainerType type, int index);
        void DoImportDataFromFile(string fileName, DataContainerType type, int index);
        void ExportAsDataToFile(DataContainerType type, int index);
        void ImportDataFromFile(DataContainerType type, int index);
    }
}

namespace Agilent.SA.Serialize
{
    public enum DataContainerType { Trace, Limit, TraceData, Citi, ADemodLimit }
}
