// Stand-in for the PlotView control of OxyPlot.Wpf, which the package registry here does not serve.
// It only holds the plot model bound to its Model property and draws nothing. On Windows the real
// OxyPlot.Wpf control takes its place: reference the OxyPlot.Wpf package, leave this file out and
// map the running pages' "oxy" prefix to http://oxyplot.org/wpf.
using System.Windows;
using System.Windows.Controls;

namespace OxyPlot.Wpf
{
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView));

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }
    }
}
