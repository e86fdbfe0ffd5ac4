/*
 * Top-level window. It adds the version to its title, shows the start page in its Frame once
 * loaded, and turns every key press into a KeyPressed event on the shared bus.
 */
using filtratest.Domain;
using filtratest.Utils;
using System.Windows;
using System.Windows.Input;

namespace filtratest.UI
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private readonly EventBus eventBus;
        private readonly DataModel dataModel;

        public MainWindow(EventBus eventBus, DataModel dataModel)
        {
            this.InitializeComponent();
            // An empty version leaves the title as the XAML defines it.
            if (dataModel.Version != "")
                Title = $"{Title} Version {dataModel.Version}";
            Loaded += MainWindow_Loaded;
            this.eventBus = eventBus;
            this.dataModel = dataModel;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The start page gets the same bus and data model that this window holds.
            Frame.NavigationService.Navigate(new StartWindow(eventBus, dataModel));
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The key itself is not passed on; subscribers only learn that some key was pressed.
            eventBus.Publish(new KeyPressed());
        }
    }
}
