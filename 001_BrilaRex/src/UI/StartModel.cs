using BrilaRex.Domain;

namespace BrilaRex.UI
{
    /// <summary>
    /// The start page's view of the data model's form; the page's inputs bind to it two-way.
    /// </summary>
    class StartModel : ObservableModel
    {
        private readonly Form form;

        public StartModel(DataModel dataModel)
        {
            form = dataModel.Form;
        }

        /// <summary>
        /// The form is filled anew when the page loads or the configured defaults are loaded; an
        /// empty name makes WPF read every binding again.
        /// </summary>
        public void RefreshAll()
        {
            EmitChange("");
        }
    }
}
