using System;
using BrilaRex.Domain;

namespace BrilaRex.UI
{
    /// <summary>
    /// The start page's view of the data model's form; the page's inputs bind to it two-way. The
    /// times are entered in seconds.
    /// </summary>
    class StartModel : ObservableModel
    {
        public StartModel(DataModel dataModel)
        {
            Form = dataModel.Form;
        }

        public Form Form { get; }

        public double AcquisitionInterval
        {
            get => Form.AcquisitionInterval.TotalSeconds;
            set => Form.AcquisitionInterval = TimeSpan.FromSeconds(value);
        }

        public double IntermediateDemoisturizationTime
        {
            get => Form.IntermediateDemoisturizationTime.TotalSeconds;
            set => Form.IntermediateDemoisturizationTime = TimeSpan.FromSeconds(value);
        }

        public double PressTime
        {
            get => Form.PressTime.TotalSeconds;
            set => Form.PressTime = TimeSpan.FromSeconds(value);
        }

        public double ExtraTime
        {
            get => Form.ExtraTime.TotalSeconds;
            set => Form.ExtraTime = TimeSpan.FromSeconds(value);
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
