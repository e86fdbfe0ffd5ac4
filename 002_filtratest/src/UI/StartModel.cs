using System;
using filtratest.Domain;

namespace filtratest.UI
{
    /// <summary>
    /// The start page's view of the data model's form; the page's inputs bind to it two-way. The
    /// times are entered in seconds.
    /// </summary>
    class StartModel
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

        public double VaporizationTime
        {
            get => Form.VaporizationTime.TotalSeconds;
            set => Form.VaporizationTime = TimeSpan.FromSeconds(value);
        }
    }
}
