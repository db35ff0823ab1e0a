namespace EasyDrive.App
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;

    public class Main
    {
        public class EntryPoint
        {
            /// <summary>
            /// A single machine-wide name is shared by every copy of the tool. The constructor asks
            /// for initial ownership, which is granted only if no other process holds the mutex.
            /// </summary>
            private static readonly Mutex Mutex = new Mutex(true, "{d45a51df-93a0-4e3b-87ce-e37a919599fb}");

            /// <summary>
            /// Custom Entry Point.
            /// Done so that splash screen can be shown imperatively.
            /// </summary>
            /// <param name="args">Command line arguments</param>
            [STAThread]
            public static void Main(string[] args)
            {
                // .NET reads no system.diagnostics section by itself: this adds App.config's trace
                // listeners, the log file's, before anything logs.
                TraceConfiguration.Register();

                // A zero timeout means this check never blocks. A second copy shows the message
                // and exits instead of waiting.
                if (Mutex.WaitOne(TimeSpan.Zero, true))
                {
                    var splashScreen = new SplashScreen("fisherlogoblack-transbg_271w.png");
                    // The splash screen is shown before the App is created, and its closing is
                    // left to startup code.
                    splashScreen.Show(false, true);

                    var app = new App(splashScreen);
                    app.Run();

                    // This is released on the thread that acquired it, after the application loop
                    // has ended.
                    Mutex.ReleaseMutex();
                }
                else
                {
                    MessageBox.Show(
                        "Another copy of the Valvovia easy-Drive Configurator is already running. Only one copy may be used at a time.",
                        "Existing Configurator Detected!",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
            }
        }
    }
}
