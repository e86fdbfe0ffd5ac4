using filtratest.Domain;

namespace filtratest.UI
{
    /// <summary>
    /// The start page's view of the data model's form; the page's inputs bind to it two-way.
    /// </summary>
    class StartModel
    {
        private readonly Form form;

        public StartModel(DataModel dataModel)
        {
            form = dataModel.Form;
        }
    }
}
