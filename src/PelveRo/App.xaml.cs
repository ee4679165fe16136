/*
 * Creates the five pages once at startup as shared instances, exposes the Machine stored in
 * application resources, and keeps terms-of-use acceptance in the current user's registry. Pages
 * and the main window reach all of this through Application.Current cast to App, so the page
 * fields are usable only after Application_Startup has run.
 */
using System;
using System.Windows;
using System.Data;
using System.Xml.Serialization;
using Microsoft.Win32;

using FrozenBeverageShaverBlender;

namespace PelveRo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public TermsOfUsePage termsOfUsePage;
        public MenuPage menuPage;
        public StatusPage statusPage;
        public CalibrationPage calibrationPage;
        public RecipePage recipePage;


        #region " Application events "

        /// <summary>
        /// Each page is built once here and reused by every later Navigate call, so a page keeps
        /// its control state between visits.
        /// </summary>
        private void Application_Startup( object sender, StartupEventArgs e )
        {
            termsOfUsePage = new TermsOfUsePage();
            menuPage = new MenuPage();
            statusPage = new StatusPage();
            calibrationPage = new CalibrationPage();
            recipePage = new RecipePage();

            // Sets both the read and write timeouts on the machine's port to 1000 in one chained
            // assignment.
            CurrentMachine.Port.ReadTimeout = CurrentMachine.Port.WriteTimeout = 1000;
        }

        #endregion

        #region " Properties "

        public Machine CurrentMachine
        {
            get
            {
                // The resource indexer returns null when nothing is stored under this key, and an
                // object of another type makes the cast throw.
                return (Machine) Resources[ "CurrentMachine" ];
            }

            set
            {
                Resources[ "CurrentMachine" ] = value;
            }
        }

        public static void ShowError( Exception x, string msg )
        {
            MessageBox.Show( msg + "\n\n" + x.Message, "Error" );
        }

        public bool IsEulaAccepted
        {
            get
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey( "MagnaBlend" );

                System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();

                object obj = key.GetValue( "EulaAccepted" );

                // True only when the stored text equals the running assembly's version, so
                // acceptance recorded under one version does not carry over to another, and a
                // missing value counts as not accepted.
                return obj != null && obj.ToString() == assm.GetName().Version.ToString();
            }

            set
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey( "MagnaBlend" );

                if( value )
                {
                    System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();

                    key.SetValue( "EulaAccepted", assm.GetName().Version.ToString() );
                }
                else
                {
                    // Writing NO rather than deleting the value makes the getter's version
                    // comparison fail.
                    key.SetValue( "EulaAccepted", "NO" );
                }
            }
        }
        #endregion
    }
}
