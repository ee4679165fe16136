/*
 * Lets the user adjust four calibration values on the shared Machine (shave, blend, water and
 * cane), each with an increase button, a decrease button and a button that runs its cycle, plus a
 * reset to defaults. Values are read from the machine whenever the page loads, and every handler
 * works on the Machine taken from the page's DataContext. Any exception is caught per click and
 * shown in a message box, so a failed click leaves the page usable.
 */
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
        /// <summary>
        /// Runs on each load, including returns from other pages, so the displayed factors are
        /// refreshed from the machine each time the page is shown.
        /// </summary>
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

            // Navigates to the shared menu page instance created at startup, not to a new page.
            NavigationService.Navigate( app.menuPage );
        }

        private void ShaveFactorInc_Click( object sender, RoutedEventArgs e )
        {
            // Each handler reads the Machine from DataContext at click time; if the DataContext is
            // not a Machine, the null reference fails inside the try and is shown as an error.
            Machine machine = this.DataContext as Machine;

            try
            {
                // Steps up only while the value is below SHAVE_MAX, so a click at or above the
                // limit does nothing; the new value goes through the ShaveCal setter, whose
                // failures land in the catch below.
                if( machine.ShaveCal < CalibrationFactors.SHAVE_MAX )
                {
                    machine.ShaveCal += CalibrationFactors.SHAVE_STEP;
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
                // Mirror of the increase: steps down by SHAVE_STEP only while the value is above
                // SHAVE_MIN.
                if( machine.ShaveCal > CalibrationFactors.SHAVE_MIN )
                {
                    machine.ShaveCal -= CalibrationFactors.SHAVE_STEP;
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
                // The string passed names the same factor as the ShaveCal property.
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
                // Same bounded step as the shave factor, using the blend limits and step size.
                if( machine.BlendCal < CalibrationFactors.BLEND_MAX )
                {
                    machine.BlendCal += CalibrationFactors.BLEND_STEP;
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
                // Steps down only while the value is above BLEND_MIN.
                if( machine.BlendCal > CalibrationFactors.BLEND_MIN )
                {
                    machine.BlendCal -= CalibrationFactors.BLEND_STEP;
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
                // Same pattern as the shave cycle, naming BlendCal.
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
                // Water uses its own limits and step size; the compare-then-step order is the same
                // as above.
                if( machine.WaterCal < CalibrationFactors.WATER_MAX )
                {
                    machine.WaterCal += CalibrationFactors.WATER_STEP;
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
                // Steps down only while the value is above WATER_MIN.
                if( machine.WaterCal > CalibrationFactors.WATER_MIN )
                {
                    machine.WaterCal -= CalibrationFactors.WATER_STEP;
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
                // Runs the water cycle by name, as the other Run handlers do.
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
                // Cane follows the same bounded step with CANE_MAX and CANE_STEP.
                if( machine.CaneCal < CalibrationFactors.CANE_MAX )
                {
                    machine.CaneCal += CalibrationFactors.CANE_STEP;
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
                // Steps down only while the value is above CANE_MIN.
                if( machine.CaneCal > CalibrationFactors.CANE_MIN )
                {
                    machine.CaneCal -= CalibrationFactors.CANE_STEP;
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

        /// <summary>
        /// Sets the four factors back to their defaults in the order shave, blend, water, cane.
        /// </summary>
        private void Reset_Click( object sender, RoutedEventArgs e )
        {
            Machine machine = this.DataContext as Machine;

            try
            {
                // Each assignment goes through its own setter, so if one throws, the later factors
                // keep their old values while the earlier ones are already reset.
                machine.ShaveCal = CalibrationFactors.SHAVE_DEFAULT;
                machine.BlendCal = CalibrationFactors.BLEND_DEFAULT;
                machine.WaterCal = CalibrationFactors.WATER_DEFAULT;
                machine.CaneCal = CalibrationFactors.CANE_DEFAULT;
            }
            catch( Exception x )
            {
                App.ShowError( x, "Unable to set calibration factors on machine." );
            }
        }
    }
}
