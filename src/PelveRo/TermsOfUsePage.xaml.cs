/*
 * Shows the terms of use with an acceptance checkbox that writes straight to the registry through
 * App.IsEulaAccepted and controls whether the main menu button is shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelveRo
{
    /// <summary>
    /// Interaction logic for TermsOfUsePage.xaml
    /// </summary>
    public partial class TermsOfUsePage : Page
    {
        #region " Construction, Destruction, and Deserialization "

        public TermsOfUsePage()
        {
            InitializeComponent();
        }

        #endregion

        private void Page_Loaded( object sender, RoutedEventArgs e )
        {
            // Syncs the checkbox and menu button with the stored acceptance each time the page
            // loads, since the page instance is reused.
            App app = (App)Application.Current;
            if( app.IsEulaAccepted )
            {
                EulaAccepted.IsChecked = true;

                MainMenu.Visibility = Visibility.Visible;
            }
            else
            {
                EulaAccepted.IsChecked = false;

                // Hidden rather than Collapsed, so the button keeps its space in the layout.
                MainMenu.Visibility = Visibility.Hidden;
            }
        }

        private void Exit_Click( object sender, RoutedEventArgs e )
        {
            // Ends the whole application with exit code 0.
            Application.Current.Shutdown( 0 );
        }

        private void MainMenu_Click( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            NavigationService.Navigate( app.menuPage );
        }

        private void CheckBox_Checked( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            app.IsEulaAccepted = true;

            MainMenu.Visibility = Visibility.Visible;
        }

        private void CheckBox_Unchecked( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            app.IsEulaAccepted = false;

            MainMenu.Visibility = Visibility.Hidden;
        }

    }
}
