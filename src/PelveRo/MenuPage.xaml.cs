/*
 * Hosts navigation to the other shared pages, chooses which serial port the Machine uses, and
 * adjusts the customer number. The port list is rebuilt from the system's port names each time the
 * page loads or refresh is clicked. Changing the selection closes the current port and opens the
 * chosen one, and clearing it leaves the port closed. A flag suppresses the selection handler
 * while the list is refilled, so the rebuild itself does not reopen the port.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

using FrozenBeverageShaverBlender;


namespace PelveRo
{
    /// <summary>
    /// Interaction logic for MenuPage.xaml
    /// </summary>
    public partial class MenuPage : Page
    {

        #region " Construction, Destruction, and Deserialization "

        public MenuPage()
        {
            InitializeComponent();
        }

        #endregion

        private void Page_Loaded( object sender, RoutedEventArgs e )
        {
            // Passes nulls because the refresh handler does not use its arguments.
            RefreshPortList_Click( null, null );
        }

        private void StatusButton_Click( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            NavigationService.Navigate( app.statusPage );
        }

        private void CalibrationButton_Click( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            NavigationService.Navigate( app.calibrationPage );
        }

        private void RecipeButton_Click( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            NavigationService.Navigate( app.recipePage );
        }

        private void TermsOfUse_Click( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            NavigationService.Navigate( app.termsOfUsePage );
        }

        private void ComPortList_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Ignores selection changes made by RefreshPortList_Click while it clears and refills
            // the list.
            if( !_FillingComPortList )
            {
                App app = (App)Application.Current;

                Machine machine = app.CurrentMachine;

                // The old port is closed first in every case, so choosing another port and
                // clearing the selection both end with the previous port closed.
                machine.ClosePort();

                // The premix option is reset before opening, so it stays unchecked if no port is
                // chosen or opening throws.
                app.recipePage.PremixCheckbox.IsEnabled = true;
                app.recipePage.PremixCheckbox.IsChecked = false;

                if( ComPortList.SelectedIndex >= 0 )
                {
                    machine.OpenPort( (string)ComPortList.SelectedItem );

                    // Premix is checked only when the opened machine reports interface version 2
                    // or higher.
                    app.recipePage.PremixCheckbox.IsChecked = ( machine.Status.InterfaceVersion >= 2 );
                }
            }
        }

        /// <summary>
        /// True only during the refill in RefreshPortList_Click.
        /// </summary>
        private bool _FillingComPortList = false;

        private void RefreshPortList_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = ( (App)Application.Current ).CurrentMachine;

            _FillingComPortList = true;

            this.ComPortList.Items.Clear();

            string[] comPortNameArray = SerialPort.GetPortNames();

            Array.Sort( comPortNameArray );

            foreach( string portName in comPortNameArray )
            {
                int index = this.ComPortList.Items.Add( portName );

                // Restores the selection for the port that is currently open, without triggering a
                // reopen because the flag is still set.
                if( machine.Port.IsOpen && portName == machine.Port.PortName )
                {
                    this.ComPortList.SelectedIndex = index;
                }
            }

            _FillingComPortList = false;

            // If the open port no longer appears in the list, it is closed directly, since the
            // selection handler will not run for it.
            if( ComPortList.SelectedIndex < 0 && machine.Port.IsOpen )
            {
                machine.ClosePort();
            }
        }

        private void ClosePort_Click( object sender, RoutedEventArgs e )
        {
            if( ( (App) Application.Current ).CurrentMachine.Port.IsOpen )
            {
                // Clearing the selection raises ComPortList_SelectionChanged, which does the
                // actual close.
                ComPortList.SelectedIndex = -1;
            }
        }

        private void CustomerNumberInc_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                // Same bounded step as the calibration factors, using the CustomerNumberClass
                // limits.
                if( machine.Customer < CustomerNumberClass.MAX )
                {
                    machine.Customer += CustomerNumberClass.STEP;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set customer number on machine." );
            }
        }

        private void CustomerNumberDec_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.Customer > CustomerNumberClass.MIN )
                {
                    machine.Customer -= CustomerNumberClass.STEP;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set customer number on machine." );
            }
        }
    }
}
