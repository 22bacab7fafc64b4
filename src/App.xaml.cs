/*
 * Constructing the application blocks its thread for 2400 milliseconds, so MainWindow, the
 * StartupUri, opens only after that pause.
 */
using System.Windows;

namespace AltaTia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>

    public partial class App : Application
    {
        private App()
        {
            // Instantiate a splash for 2.4 seconds so as to give a user ...
            System.Threading.Thread.Sleep(2400);
            // ... impression that something cool is loading and running
        }
    }
}
