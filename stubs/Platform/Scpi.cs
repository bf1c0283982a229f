// Stand-in for the instrument platform: the SCPI tree, its commands and the engine that runs lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;

namespace Keysight.Ccl.Api
{
    public enum ScpiStatusNumber
    {
        ErrorBase = 0,
        ExecutionError = -200,
        ExecutionError_SettingsConflict = -221,
        IllegalParameterValue = -224,
        FileNameNotFound = -256,
        DataTypeError = -104,
        ParameterNotAllowed = -108,
        MissingParameter = -109,
        UndefinedHeader = -113,
        SystemGeneralTime686 = 686,
    }

    /// <summary>A SCPI error: its number and text go to the message service.</summary>
    public class ScpiException : Exception
    {
        public ScpiException(ScpiStatusNumber number, string message) : base(message) { Number = number; }

        public ScpiStatusNumber Number { get; }
    }
}

namespace Keysight.Ccl.Api.UI
{
    public interface IScpiSetting { object Value { get; } }

    public class EnumDataElement : IScpiSetting
    {
        public EnumDataElement(Enum value) { Value = value; }

        public object Value { get; internal set; }
    }

    public class StringDataElement : IScpiSetting
    {
        public StringDataElement(string value) { Value = value; }

        public object Value { get; internal set; }
    }
}

namespace Keysight.Ccl.Api.UI.UIAdapters
{
    /// <summary>Calls a delegate with the values of its settings, in their order.</summary>
    public class CommandUIAction
    {
        private readonly Delegate m_action;
        private readonly IScpiSetting[] m_settings;

        public CommandUIAction(Delegate action, object context, IScpiSetting[] settings)
        {
            m_action = action;
            m_settings = settings;
        }

        public void Invoke() { m_action.DynamicInvoke(m_settings.Select(s => s.Value).ToArray()); }
    }
}

namespace Keysight.Ccl.Api.UI.Scpi
{
    using Keysight.Ccl.Api.UI.UIAdapters;

    public abstract class ScpiParameter
    {
        internal abstract void Read(string argument);
    }

    public class EnumParameter : ScpiParameter
    {
        private readonly EnumDataElement m_element;

        public EnumParameter(EnumDataElement element) { m_element = element; }

        internal override void Read(string argument)
        {
            m_element.Value = (Enum)Enum.Parse(m_element.Value.GetType(), argument, true);
        }
    }

    public class StringParameter : ScpiParameter
    {
        private readonly StringDataElement m_element;

        public StringParameter(StringDataElement element) { m_element = element; }

        /// <summary>
        /// SCPI string data reads a doubled quote mark inside the string as one quote. This stub
        /// does not do that: it only strips quote marks from both ends and leaves inner doubled
        /// quotes as they are.
        /// </summary>
        internal override void Read(string argument) { m_element.Value = argument.Trim('"', '\''); }
    }

    /// <summary>What a header runs: it returns the answer of a query, or null.</summary>
    public class ScpiCommand
    {
        private readonly ScpiParameter[] m_parameters;
        private readonly CommandUIAction m_action;

        protected ScpiCommand() { }

        public ScpiCommand(ScpiParameter[] parameters, CommandUIAction action)
        {
            m_parameters = parameters;
            m_action = action;
        }

        internal virtual string Execute(IList<string> arguments, bool query)
        {
            if (query) throw new ScpiException(ScpiStatusNumber.UndefinedHeader, "Undefined header");
            if (arguments.Count < m_parameters.Length) throw new ScpiException(ScpiStatusNumber.MissingParameter, "Missing parameter");
            if (arguments.Count > m_parameters.Length) throw new ScpiException(ScpiStatusNumber.ParameterNotAllowed, "Parameter not allowed");
            for (int i = 0; i < m_parameters.Length; i++) m_parameters[i].Read(arguments[i]);
            m_action.Invoke();
            return null;
        }
    }

    /// <summary>Sets and queries one parameter.</summary>
    internal class ParameterCommand : ScpiCommand
    {
        private readonly IParameter m_parameter;

        public ParameterCommand(IParameter parameter) { m_parameter = parameter; }

        internal override string Execute(IList<string> arguments, bool query)
        {
            if (query) return m_parameter.Format();
            if (arguments.Count != 1) throw new ScpiException(ScpiStatusNumber.MissingParameter, "Missing parameter");
            if (!m_parameter.Enabled) throw new ScpiException(ScpiStatusNumber.ExecutionError_SettingsConflict, m_parameter.DisabledErrorMessage);
            m_parameter.ObjectValue = m_parameter.Parse(arguments[0]);
            return null;
        }
    }

    /// <summary>Runs a platform action with the arguments as given.</summary>
    internal class DelegateCommand : ScpiCommand
    {
        private readonly Action<IList<string>> m_action;

        public DelegateCommand(Action<IList<string>> action) { m_action = action; }

        internal override string Execute(IList<string> arguments, bool query)
        {
            if (query) throw new ScpiException(ScpiStatusNumber.UndefinedHeader, "Undefined header");
            m_action(arguments);
            return null;
        }
    }

    /// <summary>Runs an immediate action; it takes no value and answers nothing.</summary>
    internal class ImmediateActionCommand : ScpiCommand
    {
        private readonly ImmediateAction m_action;

        public ImmediateActionCommand(ImmediateAction action) { m_action = action; }

        internal override string Execute(IList<string> arguments, bool query)
        {
            if (query) throw new ScpiException(ScpiStatusNumber.UndefinedHeader, "Undefined header");
            if (arguments.Count > 0) throw new ScpiException(ScpiStatusNumber.ParameterNotAllowed, "Parameter not allowed");
            m_action.Invoke();
            return null;
        }
    }

    /// <summary>One mnemonic of the tree: matched in its long form or its short form (the capitals).</summary>
    public class ScpiNode
    {
        private readonly List<ScpiNode> m_children = new List<ScpiNode>();

        public ScpiNode(string name) : this(name, null) { }

        public ScpiNode(string name, ScpiCommand command)
        {
            Name = name;
            Command = command;
            CustomerVisible = true;
        }

        public string Name { get; }
        public ScpiCommand Command { get; internal set; }
        public bool CustomerVisible { get; set; }
        internal bool Optional { get; set; }
        internal IEnumerable<ScpiNode> Children { get { return m_children; } }

        public void AddChild(ScpiNode child) { m_children.Add(child); }

        internal bool Matches(string mnemonic)
        {
            string shortForm = new string(Name.TakeWhile(c => !char.IsLower(c)).ToArray());
            return string.Equals(mnemonic, Name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(mnemonic, shortForm, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class ScpiTree
    {
        private readonly ScpiNode m_root = new ScpiNode("");

        /// <summary>The node at a path of mnemonics such as "MMEMory:LOAD", or null.</summary>
        public ScpiNode FindNode(string path)
        {
            ScpiNode node = m_root;
            foreach (string mnemonic in path.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Children.FirstOrDefault(c => c.Matches(mnemonic));
                if (node == null) return null;
            }
            return node;
        }

        /// <summary>Registers a command at a header such as "[:SENSe]:POWer[:RF]:ATTenuation".</summary>
        internal void Add(string header, ScpiCommand command)
        {
            ScpiNode node = m_root;
            int i = 0;
            while (i < header.Length)
            {
                bool optional = header[i] == '[';
                int end = optional ? header.IndexOf(']', i) : header.IndexOfAny(new[] { ':', '[' }, i + 1);
                if (end < 0) end = header.Length;
                string name = header.Substring(i, end - i).Trim('[', ']', ':');
                i = optional ? end + 1 : end;
                if (name.Length == 0) continue;
                ScpiNode child = node.Children.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                if (child == null)
                {
                    child = new ScpiNode(name) { Optional = optional };
                    node.AddChild(child);
                }
                node = child;
            }
            node.Command = command;
        }

        /// <summary>The node whose command the mnemonics name; optional nodes may be left out.</summary>
        internal ScpiNode Match(string[] mnemonics) { return Match(m_root, mnemonics, 0); }

        private static ScpiNode Match(ScpiNode node, string[] mnemonics, int index)
        {
            if (index == mnemonics.Length && node.Command != null) return node;
            foreach (ScpiNode child in node.Children)
            {
                ScpiNode found = null;
                if (index < mnemonics.Length && child.Matches(mnemonics[index])) found = Match(child, mnemonics, index + 1);
                if (found == null && child.Optional) found = Match(child, mnemonics, index);
                if (found != null) return found;
            }
            return null;
        }
    }
}

namespace Agilent.Scpi.SCPIEngine
{
    /// <summary>SCPI headers of the shared settings.</summary>
    public static class ScpiStrings
    {
        public const string TrigSeqExtLev = ":TRIGger[:SEQuence]:EXTernal:LEVel";
        public const string TrigSeqExtSlop = ":TRIGger[:SEQuence]:EXTernal:SLOPe";
        public const string TrigSeqExtDel = ":TRIGger[:SEQuence]:EXTernal:DELay";
        public const string TrigSeqExtDelStat = ":TRIGger[:SEQuence]:EXTernal:DELay:STATe";
        public const string TrigSeqExtDelComp = ":TRIGger[:SEQuence]:EXTernal:DELay:COMPensation";
        public const string SensPowRfAtt = "[:SENSe]:POWer[:RF]:ATTenuation";
        public const string SensPowRfAttAuto = "[:SENSe]:POWer[:RF]:ATTenuation:AUTO";
        public const string SensPowRfEatt = "[:SENSe]:POWer[:RF]:EATTenuation";
        public const string SensPowRfEattStat = "[:SENSe]:POWer[:RF]:EATTenuation:STATe";
        public const string SensPowRfRangOptAtt = "[:SENSe]:POWer[:RF]:RANGe:OPTimize:ATTenuation";
        public const string SensPowRfRangAuto = "[:SENSe]:POWer[:RF]:RANGe:AUTO";
        public const string SensPowRfAttStep = "[:SENSe]:POWer[:RF]:ATTenuation:STEP[:INCRement]";
        public const string SensPowRfGainStat = "[:SENSe]:POWer[:RF]:GAIN[:STATe]";
        public const string SensPowRfGainBand = "[:SENSe]:POWer[:RF]:GAIN:BAND";
        public const string SensPowRfPadj = "[:SENSe]:POWer[:RF]:PADJust";
        public const string SensPowRfRange = "[:SENSe]:POWer[:RF]:RANGe";
        public const string SensPowRfRangeMixOffset = "[:SENSe]:POWer[:RF]:RANGe:MIXer:OFFSet";
        public const string ServPowFeGain = ":SERVice:POWer:FEGain";
        public const string ServPowFeGainMode = ":SERVice:POWer:FEGain:MODE";
    }

    /// <summary>Runs SCPI lines against a tree: a query's answer goes to the output, an error to the message service.</summary>
    public class ScpiEngine
    {
        private readonly ScpiTree m_tree;

        public ScpiEngine(ScpiTree tree) { m_tree = tree; }

        public ScpiTree Tree { get { return m_tree; } }

        /// <summary>
        /// SCPI allows one line to hold several commands separated by semicolons, but this stub
        /// does not split them: it takes the text up to the first space or tab as a single header
        /// and everything after it as that command's arguments.
        /// </summary>
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return;
            int space = line.IndexOfAny(new[] { ' ', '\t' });
            string header = space < 0 ? line : line.Substring(0, space);
            bool query = header.EndsWith("?");
            string[] mnemonics = header.TrimEnd('?').Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                ScpiNode node = m_tree.Match(mnemonics);
                if (node == null) throw new ScpiException(ScpiStatusNumber.UndefinedHeader, "Undefined header");
                string answer = node.Command.Execute(SplitArguments(space < 0 ? "" : line.Substring(space + 1)), query);
                if (answer != null) Console.Out.WriteLine(answer);
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                ScpiException scpi = e as ScpiException;
                if (scpi == null && (e is FormatException || e is ArgumentException || e is OverflowException))
                    scpi = new ScpiException(ScpiStatusNumber.DataTypeError, "Data type error");
                if (scpi == null) scpi = new ScpiException(ScpiStatusNumber.ExecutionError, "Execution error; " + e.Message);
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(scpi.Number, scpi.Message);
            }
        }

        /// <summary>Splits arguments at commas that are outside quotes.</summary>
        private static List<string> SplitArguments(string text)
        {
            List<string> arguments = new List<string>();
            StringBuilder current = new StringBuilder();
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote == '\0' && c == ',') { arguments.Add(current.ToString().Trim()); current.Clear(); continue; }
                if (c == '"' || c == '\'') quote = quote == '\0' ? c : (quote == c ? '\0' : quote);
                current.Append(c);
            }
            if (current.ToString().Trim().Length > 0 || arguments.Count > 0) arguments.Add(current.ToString().Trim());
            return arguments;
        }
    }
}
