using System;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.Sa.SystemBase;
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.ADemod
{
    class AdemodMainForm : ApplicationFormBase
    {
        public AdemodMainForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            // The application is started only after the base form has loaded; "ADEMOD" is the name
            // the application is registered under.
            Start<ADemodApp>("ADEMOD");
        }

		protected override void CreateView()
		{
            // Builds the display with the analyzer style around the application created by Start.
            _theAppView = new ADemodDisplay(InstrumentStyle.InstrAN, _theApp);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "AdemodMainForm";
		}
		#endregion
    }
}
