/*
 * Entry point; runs AdemodMain with AdemodMainForm on an STA thread.
 */
using System;
using Agilent.Sa.SystemBase;

namespace Agilent.SA.ADemod
{
    class AdemodMain : ApplicationMainBase
    {
        [STAThread]
        static void Main(string[] args)
        {
            DoMain<AdemodMain, AdemodMainForm>(args);
        }
    }
}
