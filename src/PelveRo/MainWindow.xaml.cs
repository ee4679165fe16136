/*
 * Decides the first page at startup: the menu when the terms are already accepted for this
 * version, otherwise the terms page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PelveRo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Navigation.NavigationWindow
    {
        #region " Construction, Destruction, and Deserialization "

        public MainWindow()
        {
            InitializeComponent();
        }

        #endregion

        private void NavigationWindow_Loaded( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            // Clearing each shared page's Background lets the window's own background show behind
            // every page.
            app.termsOfUsePage.Background = null;

            app.menuPage.Background = null;

            app.statusPage.Background = null;

            app.calibrationPage.Background = null;
            
            app.recipePage.Background = null;

            // Reads the registry through IsEulaAccepted, which also creates the registry key if it
            // is absent.
            if( app.IsEulaAccepted )
            {
                NavigationService.Navigate( app.menuPage );
            }
            else
            {
                NavigationService.Navigate( app.termsOfUsePage );
            }
        }
    }
}
