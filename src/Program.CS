using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using Steema.TeeChart;
using System.Globalization;
using System.Threading;

namespace AlmeNia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            String dllFileTeeChart = @"AlmeNia.TeeChart.dll";
            String dllFileTeeChartLanguages = @"AlmeNia.TeeChart.Languages.dll";
            String dllFileMathNetNumerics = @"AlmeNia.MathNet.Numerics.dll";

            EmbeddedAssembly.Load(dllFileTeeChart, "TeeChart.dll");
            EmbeddedAssembly.Load(dllFileTeeChartLanguages, "TeeChart.Languages.dll");
            EmbeddedAssembly.Load(dllFileMathNetNumerics, "MathNet.Numerics.dll");

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Thread.CurrentThread.CurrentCulture = new CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SplashAlmeNia splash = new SplashAlmeNia();
            splash.ddbbConnection();
            splash.Close();
            Application.Run(new ParentForm());
        }
        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return EmbeddedAssembly.Get(args.Name);
        }
    }
}
