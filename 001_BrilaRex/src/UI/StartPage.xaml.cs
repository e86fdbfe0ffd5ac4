/*
 * Lets the operator prepare and start a test. The data model is reset at construction and again on
 * every load, and the bound StartModel is refreshed from it, so returning from a run shows fresh
 * data. The start button follows the emergency-halt signal. It is set from the current state on
 * load, then from each change message while the page stays loaded. Start, reloading defaults after
 * confirmation and the hardware settings dialog each take their page or service from the provider.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.Utils;

namespace BrilaRex.UI
{
    /// <summary>
    /// Interaction logic for StartPage.xaml
    /// </summary>
    public partial class StartPage : Page
    {
        private readonly IServiceProvider provider;
        private readonly HardwareSupervisor supervisor;
        private readonly DataModel dataModel;
        private readonly SubscriberList subscribers;

        public StartPage(IServiceProvider provider, HardwareSupervisor supervisor, EventBus bus, DataModel dataModel)
        {
            // SetupNew runs before StartModel is built, so the model is constructed over freshly
            // set-up data.
            dataModel.SetupNew();

            this.provider = provider;
            this.supervisor = supervisor;
            this.dataModel = dataModel;

            subscribers = new SubscriberList(bus);

            DataContext = new StartModel(dataModel);

            InitializeComponent();
            AllTextBlocks.TranslateForRoot(MainLayout);

            Loaded += StartPage_Loaded;
            Unloaded += StartPage_Unloaded;
        }

        private void StartPage_Loaded(object sender, RoutedEventArgs e)
        {
            dataModel.SetupNew();
            ReloadViewModel();
            // Reading the current state covers a halt that changed while this page had no
            // subscription.
            StartButton.IsEnabled = !supervisor.Measurement.Signals.EmergencyHaltActive;

            subscribers.Subscribe<EmergencyHaltSignalChanged>(message =>
            {
                StartButton.IsEnabled = !message.State;
            });
        }

        private void StartPage_Unloaded(object sender, RoutedEventArgs e)
        {
            subscribers.UnsubscribeAll();
        }

        private StartModel Model => (StartModel)DataContext;

        private void ReloadViewModel()
        {
            Model.RefreshAll();
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(provider.GetRequiredService<RunningPage>());
        }

        /// <summary>
        /// Selecting all on focus lets typing replace a field's whole value.
        /// </summary>
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            (sender as TextBox)?.SelectAll();
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Any answer but Yes, including closing the box, leaves the entered values untouched.
            if (MessageBox.Show(
                Window.GetWindow(this),
                Translated.FromKey("LOAD_CONFIGURED_DEFAULTS"),
                Translated.FromKey("LOAD_CONFIGURED_DEFAULTS_TITLE"),
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation
                ) != MessageBoxResult.Yes)
            {
                return;
            }

            dataModel.LoadConfiguredDefaults();
            ReloadViewModel();
        }

        private void HardwareSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            HardwareSettingsDialog.Show(Window.GetWindow(this), provider);
        }
    }
}
