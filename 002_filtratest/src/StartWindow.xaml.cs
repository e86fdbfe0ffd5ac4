/*
 * Start page where a new test's form is filled in. The constructor resets the form to the
 * configured defaults before binding it through StartModel. The start button moves to
 * RunningWindow with the same bus and data model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Navigation;
using filtratest.Domain;
using filtratest.Export;
using filtratest.Properties;
using filtratest.UI;
using filtratest.Utils;

namespace filtratest
{
    public partial class StartWindow : Page
    {
        readonly DataModel dataModel;
        readonly EventBus eventBus;

        public StartWindow(EventBus eventBus, DataModel dataModel)
        {
            // The reset happens before StartModel is created, so the bound model starts from the
            // defaults.
            dataModel.Form.SetupNew(dataModel.Config.Defaults());
            this.eventBus = eventBus;
            this.dataModel = dataModel;
            this.DataContext = new StartModel(dataModel);
            InitializeComponent();
            AllTextBlocks.TranslateForRoot(grid);
        }

        private void startButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new RunningWindow(eventBus, dataModel));
        }

        private void TextBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Selecting all on focus lets typing replace the whole value.
            if (sender is TextBox textBox)
                textBox.SelectAll();
        }
    }
}
