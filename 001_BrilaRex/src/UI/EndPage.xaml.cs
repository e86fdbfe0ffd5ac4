/*
 * Shows the end-of-test page. It binds an EndModel to the DataModel, fills the cake-property combo
 * boxes, and builds the title from the test number when the page loads. The user can then either
 * drop the test or export it to Excel. Both actions navigate to a fresh StartPage taken from the
 * service provider and then empty the navigation journal. The test is ended in the store only
 * after a successful export; if the export fails, the page stays open.
 */
using BrilaRex.Domain;
using BrilaRex.Export;
using BrilaRex.Utils;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace BrilaRex.UI
{
    /// <summary>
    /// End-step page.
    /// </summary>
    public partial class EndPage : Page
    {
        private readonly IServiceProvider provider;
        private readonly DataModel dataModel;
        private readonly string titleTemplate;

        public EndPage(IServiceProvider provider, DataModel dataModel)
        {
            // The DataContext is set before InitializeComponent, so the XAML bindings have their
            // source as soon as they are created.
            DataContext = new EndModel(dataModel);

            InitializeComponent();

            AllTextBlocks.TranslateForRoot(this.MainLayout);

            this.provider = provider;
            this.dataModel = dataModel;
            // The title set in XAML is kept as a translation template. Each Loaded then formats
            // from the original key, not from an already translated title.
            titleTemplate = Title;

            // Observable enumerations from domain
            CakeProperties.FilterCakeConsistencyNames.BindTo(CakeConsistencyComboBox);
            CakeProperties.FilterCakeCrackingNames.BindTo(CakeCrackingComboBox);
            CakeProperties.EdgeDissolutionNames.BindTo(EdgeDissolutionComboBox);

            Loaded += EndPage_Loaded;
        }

        private void EndPage_Loaded(object sender, RoutedEventArgs e)
        {
            Title = Translated.FromKey(titleTemplate, dataModel.TestNumber);
            titleLabel.Text = Title;
            // The model is refreshed on every load, because the test data can change after the
            // model was constructed.
            ReloadViewModel();
        }

        private void ReloadViewModel()
        {
            EndModel model = (EndModel)DataContext;
            model.RefreshAll();
        }

        /// <summary>
        /// Empties the navigation journal so back navigation cannot return to the finished test.
        /// Navigation completes later, and only then is this page in the journal, so the journal is
        /// emptied once the page navigated to has loaded.
        /// </summary>
        private void ClearHistory()
        {
            var navigation = NavigationService;
            void Clear(object sender, NavigationEventArgs e)
            {
                // The handler unsubscribes itself first, so it runs for a single completed load
                // only.
                navigation.LoadCompleted -= Clear;
                while (navigation.RemoveBackEntry() != null) ;
            }
            navigation.LoadCompleted += Clear;
        }

        private void GoToStart()
        {
            NavigationService.Navigate(provider.GetRequiredService<StartPage>());
            ClearHistory();
        }

        private void DropTest_Click(object sender, RoutedEventArgs e)
        {
            GoToStart();
        }

        private void Export(Func<IExcelExport> exportProcessThunk)
        {
            try
            { 
                // The export object is created inside the try, so a failure in its constructor is
                // reported the same way as a failure in Run.
                string uri = exportProcessThunk().Run();
                MessageBox.Show(Window.GetWindow(this), Translated.FromKey("EXPORTED_TO", uri), Translated.FromKey("EXPORT_SUCCESSFUL"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Window.GetWindow(this), Translated.FromKey("EXPORT_FAILED", ex.Message), Translated.FromKey("ERROR_TITLE"), MessageBoxButton.OK, MessageBoxImage.Hand);
                // Returning here skips EndTest and navigation, so the finished test stays on this
                // page and can be exported again.
                return;
            }
            // EndTest is called only after the export returned a location.
            dataModel.Store.EndTest(dataModel.Form);
            GoToStart();
        }

        private void FilterExport_Click(object sender, RoutedEventArgs e)
        {                   
            Export(() => new FilterExcelExport(dataModel));
        }
    }
}
