using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

using FrozenBeverageShaverBlender;

namespace PelveRo
{
    /// <summary>
    /// Interaction logic for CalibrationPage.xaml
    /// </summary>
    public partial class CalibrationPage : Page
    {

        #region " Construction, Destruction, and Deserialization "

        public CalibrationPage()
        {
            InitializeComponent();
        }

        #endregion
        private void Page_Loaded( object sender, RoutedEventArgs e )
        {
            App app = (App)Application.Current;

            try
            {
                app.CurrentMachine.LoadCalibrationFromMachine();
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to read calibration factors from machine." );
            }
        }

        private void MainMenu_Click( object sender, RoutedEventArgs e )
        {
            App app = (App) Application.Current;

            NavigationService.Navigate( app.menuPage );
        }

        private void ShaveFactorInc_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.ShaveCal < 6.0M )
                {
                    machine.ShaveCal += 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void ShaveFactorDec_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.ShaveCal > 0.45M )
                {
                    machine.ShaveCal -= 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void RunShaveCycle_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                machine.RunItem( "ShaveCal" );
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to run cycle on machine." );
            }
        }

        private void BlendFactorInc_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.BlendCal < 1.2M )
                {
                    machine.BlendCal += 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void BlendFactorDec_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.BlendCal > 0.8M )
                {
                    machine.BlendCal -= 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void RunBlendCycle_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                machine.RunItem( "BlendCal" );
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to run cycle on machine." );
            }
        }

        private void WaterFactorInc_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.WaterCal < 2.0M )
                {
                    machine.WaterCal += 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void WaterFactorDec_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.WaterCal > 0.2M )
                {
                    machine.WaterCal -= 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void RunWaterCycle_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                machine.RunItem( "WaterCal" );
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to run cycle on machine." );
            }
        }

        private void CaneFactorInc_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.CaneCal < 6.0M )
                {
                    machine.CaneCal += 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void CaneFactorDec_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                if( machine.CaneCal > 0.8M )
                {
                    machine.CaneCal -= 0.05M;
                }
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factor on machine." );
            }
        }

        private void RunCaneCycle_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                machine.RunItem( "CaneCal" );
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to run cycle on machine." );
            }
        }

        private void Reset_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                machine.ShaveCal = 1.00M;
                machine.BlendCal = 1.00M;
                machine.WaterCal = 1.00M;
                machine.CaneCal = 1.00M;
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factors on machine." );
            }
        }
    }
}
