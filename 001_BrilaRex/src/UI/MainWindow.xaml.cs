/*
 * Hosts the application's navigation frame and ties hardware supervision to the window's lifetime.
 * The constructor sets the title and applies the supervisor config from the store. When the window
 * loads, the supervisor starts on its dispatcher and the frame navigates to StartPage; when it
 * closes, the supervisor stops. Key presses become bus events: Escape publishes an emergency halt,
 * and any other key publishes a continue press.
 */
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.Utils;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using System.Windows.Input;

namespace BrilaRex.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly IServiceProvider container;
        private readonly HardwareSupervisor supervisor;
        private readonly EventBus eventBus;
    
        public MainWindow(IServiceProvider container, HardwareSupervisor supervisor, EventBus eventBus, DataModel dataModel)
        {
            this.container = container;
            this.supervisor = supervisor;
            this.eventBus = eventBus;

            InitializeComponent();
            
            // An empty version leaves the title defined in XAML unchanged.
            if (dataModel.Version != "")
            {
                Title = Translated.FromKey("APPLICATION_TITLE", dataModel.Version);
            }

            supervisor.Config = dataModel.Store.GetHardwareSupervisorConfig();

            this.Loaded += this.MainWindow_Loaded;
            this.Closed += this.MainWindow_Closed;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The supervisor is started on this window's dispatcher only once the window has
            // loaded.
            supervisor.StartOn(Dispatcher);
            Frame.NavigationService.Navigate(container.GetRequiredService<StartPage>());
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            supervisor.Stop();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key except Escape counts as a continue press, including modifier keys.
            if (e.Key == Key.Escape)
            {
                eventBus.Publish(new EmergencyHaltExecuted());
            }
            else
            {
                eventBus.Publish(new ContinueButtonPressed());
            }
        }
    }
}
