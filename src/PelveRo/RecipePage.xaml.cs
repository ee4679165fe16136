/*
 * Lets the user pick a recipe with a scroll bar, edit it in a grid of text boxes, and move all
 * recipes between the app's current machine and either the machine itself or a text file. The
 * scroll bar's one-based value picks the recipe by setting the grid's data context. Two focus
 * handlers record the text a box had when it was entered, so the validation error handler can put
 * it back. That handler also sets a flag that makes the next scroll-bar change snap back. After a
 * load or import, the scroll value is moved away and back so the grid rebinds to the new values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FrozenBeverageShaverBlender;


namespace PelveRo
{
    /// <summary>
    /// Interaction logic for RecipePage.xaml
    /// </summary>
    public partial class RecipePage : Page
    {
        public RecipePage()
        {
            InitializeComponent();
        }

        private void MainMenu_Click(object sender, RoutedEventArgs e)
        {
            App app = (App) App.Current;
            // Goes back to the single menu page kept on the application object rather than
            // creating a new one.
            NavigationService.Navigate(app.menuPage);
        }

        private void RecipeNumberScroll_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Moving focus onto the scroll bar takes it away from any text box being edited, so an
            // entry that fails validation then can be reported through RecipeGrid_Error before the
            // flag is checked.
            Keyboard.Focus(RecipeNumberScroll);
            if (_validationError)
            {
                e.Handled = true;
                _validationError = false;
                // Setting Value back raises this handler again with the flag already cleared, so
                // the grid is rebound to the recipe it was already showing.
                RecipeNumberScroll.Value = e.OldValue;
            }
            else
            {
                int RecipeNumber = (int)RecipeNumberScroll.Value;
                Machine machine = DataContext as Machine;
                // The scroll value is one-based and the list zero-based, so value 3 shows
                // Recipes[2].
                RecipeGrid.DataContext = machine.Recipes[RecipeNumber - 1]; 
            }
        }

        private void RecipeGrid_Error(object sender, ValidationErrorEventArgs e)
        {
            // Only newly added errors are acted on; the Removed notification when a field becomes
            // valid again is ignored.
            if (e.Action == ValidationErrorEventAction.Added)
            {
                MessageBox.Show(e.Error.ErrorContent.ToString());
                _validationError = true;
                if (e.OriginalSource is TextBox)
                {
                    TextBox tb = (TextBox) e.OriginalSource;
                    // _old_value holds the text this box had when it was entered, so the rejected
                    // entry is replaced by it and focus returns for another try.
                    tb.Text = _old_value;
                    Keyboard.Focus(tb);
                }
            }           
        }

        private void LoadFromMachine_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            try
            {
                app.CurrentMachine.LoadRecipesFromMachine();
                MessageBox.Show("Load from Machine Completed!");
            }
            catch (Exception ex)
            {
                App.ShowError(ex, "Unable to load recipes from machine.");
            }

            // Hack to get the display to be updated with new values...
            double tmp = RecipeNumberScroll.Value;
            // Changing Value and restoring it fires ValueChanged twice, and each call rebinds the
            // grid. With value 3 and Maximum 6 it goes to 4 then back to 3. With value 5 the
            // modulo gives 0, which the scroll bar raises to its Minimum of 1. This runs even when
            // the load failed.
            RecipeNumberScroll.Value = (tmp + 1) % RecipeNumberScroll.Maximum;
            RecipeNumberScroll.Value = tmp;
        }

        private void SaveToMachine_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            try
            {
                app.CurrentMachine.StoreRecipesOnMachine();
                MessageBox.Show("Save to Machine Completed!");
            }
            catch (Exception ex)
            {
                App.ShowError(ex, "Unable to save recipes to machine.");
            }
        }

        private void ExportToFlash_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            FrozenBeverageShaverBlender.Machine machine = app.CurrentMachine;
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            // An indeterminate check box gives null, which counts as unchecked. A checked box
            // names the file RECIPE plus the customer number; otherwise it is CUST plus that
            // number.
            if (PremixCheckbox.IsChecked ?? false)
            {
                saveFileDialog.FileName = "RECIPE" + machine.Customer.ToString();
            }
            else
            {
                saveFileDialog.FileName = "CUST" + machine.Customer.ToString();
            }
            saveFileDialog.InitialDirectory = ".";
            saveFileDialog.Filter = "FLASH Customer Files (*.txt)|*.txt";
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so the folder picked here doesn't change what "." means later.
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    using (System.IO.StreamWriter flashFile = new System.IO.StreamWriter(saveFileDialog.FileName))
                    {
                        // The same premix flag that chose the file name is passed on to the writer.
                        app.CurrentMachine.WriteRecipesToStream(flashFile, PremixCheckbox.IsChecked ?? false);
                        // Closing flushes the writer's buffer to the file, and the success message is
                        // shown only after that has worked.
                        flashFile.Close();
                    }
                    MessageBox.Show("Export to FLASH File Completed!");
                }
                catch (Exception ex)
                {
                    App.ShowError(ex, "Unable to export FLASH file '" + saveFileDialog.FileName + "'.");
                }
            }
        }

        private void ImportFromFlash_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            FrozenBeverageShaverBlender.Machine machine = app.CurrentMachine;
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (PremixCheckbox.IsChecked ?? false)
            {
                openFileDialog.FileName = "RECIPE" + machine.Customer.ToString(); 
            }
            else
            { 
                openFileDialog.FileName = "CUST" + machine.Customer.ToString();
            }
            openFileDialog.InitialDirectory = ".";
            openFileDialog.Filter = "FLASH Customer Files (*.txt)|*.txt";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    using (System.IO.StreamReader flashFile = new System.IO.StreamReader(openFileDialog.FileName))
                    {
                        // Reads the recipes into the current machine, passing the premix flag as
                        // export does.
                        app.CurrentMachine.ReadRecipesFromStream(flashFile, PremixCheckbox.IsChecked ?? false);
                        flashFile.Close();
                    }
                    MessageBox.Show("Import from FLASH File Completed!");
                }
                catch (Exception ex)
                {
                    App.ShowError(ex, "Unable to Import FLASH file '" + openFileDialog.FileName + "'.");
                }
            }

            // Hack to get the display to be updated with new values...            
            double tmp = RecipeNumberScroll.Value;
            // Same rebinding step as after a load; it runs even when the dialog was cancelled or
            // the read failed.
            RecipeNumberScroll.Value = (tmp + 1) % RecipeNumberScroll.Maximum;
            RecipeNumberScroll.Value = tmp;
        }

        private void RecipeGrid_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.OldFocus is TextBox)
            {
                // As focus leaves a box, the text saved when it was entered becomes the value
                // RecipeGrid_Error restores.
                _old_value = _possible;
            }
        }

        private void RecipeGrid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is TextBox)
            {
                TextBox tb = (TextBox)e.NewFocus;
                // Captures the box's text at the moment it is entered, before any edit.
                _possible = tb.Text;
            }
        }

        /// <summary>
        /// Set by RecipeGrid_Error and cleared by the next scroll-bar change, which it turns into a
        /// revert.
        /// </summary>
        bool _validationError = false;
        /// <summary>
        /// _old_value is what RecipeGrid_Error restores. _possible is the entry text of the focused
        /// box, and it is moved into _old_value when focus leaves that box.
        /// </summary>
        string _old_value = "";
        string _possible = "";
    }   
}
