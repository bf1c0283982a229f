/*
 * Starts the program's main form in-process with the given arguments, and lets tests run SCPI
 * lines, click front-panel buttons and softkeys, and read what the program printed. Console output
 * goes to a StringWriter from construction until Dispose, which restores the earlier writer, so
 * every instance must be disposed. Every action ends with Pump, which repaints the form and
 * handles pending Windows messages, so panel changes are in place before keys are read. Test
 * parallelization is off for the assembly because Console.Out and the data folders are shared by
 * the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.ADemod;
using Agilent.SA.AppCommon;
using Keysight.SA.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ADemod.Tests
{
    /// <summary>The program as AdemodMain starts it: its form shown, SCPI lines run, keys pressed.</summary>
    internal sealed class RunningProgram : IDisposable
    {
        /// <summary>The save/recall folders under the user's Documents.</summary>
        public static readonly string Data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ADEMOD", "data");

        private readonly StringWriter m_output = new StringWriter();
        private readonly TextWriter m_console = Console.Out;

        public RunningProgram(params string[] args)
        {
            Console.SetOut(m_output);
            Form = new AdemodMainForm { Arguments = args };
            Form.Show();
            Pump();
        }

        public AdemodMainForm Form { get; }
        public ADemodApp App { get { return (ADemodApp)Form.App; } }
        public SoftPanelContainer Column { get { return Form.View.PanelBase; } }
        public string Output { get { return m_output.ToString(); } }

        public T Parameter<T>(string key) { return App.DataDictionary.SafeGet<T>(key); }

        /// <summary>Runs SCPI lines and gives what they printed.</summary>
        public string Scpi(params string[] lines)
        {
            // Remembers how much output already exists, so only the text printed by these lines is
            // returned.
            int start = m_output.GetStringBuilder().Length;
            foreach (string line in lines) Form.Scpi.Execute(line);
            return Output.Substring(start);
        }

        public void PressFrontPanel(string name)
        {
            ((Button)Form.Controls.Find(name, true).Single()).PerformClick();
            Pump();
        }

        /// <summary>Presses the key of the shown panel whose text, or else whose first line, is the label.</summary>
        public void Press(string label)
        {
            Key(label).PerformClick();
            Pump();
        }

        public SoftKeyBase Key(string label)
        {
            // An exact text match wins. Otherwise the first key whose first line equals the label
            // is taken, so "Trace" finds "Trace\nDemod Avg". First throws if no key matches.
            return Keys().FirstOrDefault(k => k.Text == label) ?? Keys().First(k => k.Text.Split('\n')[0] == label);
        }

        public SoftKeyBase[] Keys()
        {
            // Only the first child control of the column is searched, and hidden keys are left
            // out.
            return Column.Controls[0].Controls.OfType<SoftKeyBase>().Where(k => k.Visible).ToArray();
        }

        public void Pump()
        {
            Form.Refresh();
            Application.DoEvents();
        }

        public void Dispose()
        {
            Console.SetOut(m_console);
            Form.Close();
            Form.Dispose();
        }
    }
}
