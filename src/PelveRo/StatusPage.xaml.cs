/*
 * Asks the app's current machine to reread its status each time this page loads, and returns to
 * the shared menu page on request.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PelveRo
{
    /// <summary>
    /// Interaction logic for StatusPage.xaml
    /// </summary>
    public partial class StatusPage : Page
    {
        public StatusPage()
        {
            InitializeComponent();
        }

        private void MainMenu_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            NavigationService.Navigate(app.menuPage);
        }
        
        /// <summary>
        /// Loaded fires on each navigation to this page, so the status is read again on every
        /// visit. A failed read is reported and the page still opens.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            try
            {
                app.CurrentMachine.LoadStatusFromMachine();
            }
            catch (Exception ex)
            {
                App.ShowError(ex, "Unable to read status from machine.");
            }
        }
    }
}
