/*
 * Holds the live chart for a running test. An OxyPlot model has one colored line series and axis
 * each for weight, pressure and gas flow, plus an optional extra series. Matching WPF brushes let
 * other UI elements reuse the same colors. UpdateMeasuredValues appends a point for each present
 * measurement at the elapsed seconds and redraws, and Clear empties every series. The extra series
 * always exists and accepts points, but it joins the plot only when enabled.
 */
using BrilaRex.Utils;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using static BrilaRex.Utils.Translated;
using System.Collections.Generic;
using static BrilaRex.Utils.Logging;
using System.Windows.Media;
using System.Security.AccessControl;
using BrilaRex.Domain;
using System.Windows;

namespace BrilaRex.UI
{
    public class RunningModel
    {
        private readonly LineSeries weight, pressure, flow, extra;
        private readonly PlotModel plotModel;

        /// <summary>
        /// Copies all four channels; FromRgb(20, 120, 180) yields an opaque brush with alpha 255.
        /// </summary>
        private static Brush ToBrush(OxyColor color) => new SolidColorBrush(new Color { A = color.A, R = color.R, G = color.G, B = color.B });

        public RunningModel(bool enableExtra)
        {
            plotModel = new PlotModel() { IsLegendVisible = false };
            // Hidden, unlike Collapsed, keeps the layout space of bound elements when extra is
            // disabled.
            ExtraEnabled = enableExtra ? Visibility.Visible : Visibility.Hidden;

            var weightColor = OxyColor.FromRgb(20, 120, 180);
            var pressureColor = OxyColor.FromRgb(200, 141, 0);
            var flowColor = OxyColor.FromRgb(0, 204, 0);
            var extraColor = OxyColor.FromRgb(160, 140, 160);

            WeightBrush = ToBrush(weightColor);
            PressureBrush = ToBrush(pressureColor);
            FlowBrush = ToBrush(flowColor);
            ExtraBrush = ToBrush(extraColor);

            // YAxisKey binds each series to the axis with the same Key. OxyPlot fails to render a
            // series whose axis key is missing, which is why the extra axis and series are added
            // together.
            weight = new LineSeries { Title = FromKey("WEIGHT"), YAxisKey = "WEIGHT", Color = weightColor, };
            pressure = new LineSeries { Title = FromKey("PRESSURE"), YAxisKey = "PRESSURE", Color = pressureColor };
            flow = new LineSeries { Title = FromKey("GAS_FLOW"), YAxisKey = "GAS_FLOW", Color = flowColor };
            extra = new LineSeries { Title = FromKey("EXTRA"), YAxisKey = "EXTRA", Color = extraColor };

            // PositionTier stacks axes outward from the plot: flow at the default tier 0, then
            // pressure 1, weight 2 and extra 3.
            plotModel.Axes.Add(new LinearAxis(){Key = "WEIGHT", PositionTier = 2, TextColor = weightColor});
            plotModel.Axes.Add(new LinearAxis(){Key = "PRESSURE", PositionTier = 1, TextColor = pressureColor});
            plotModel.Axes.Add(new LinearAxis(){Key = "GAS_FLOW", TextColor = flowColor });
            plotModel.Series.Add(weight);
            plotModel.Series.Add(pressure);
            plotModel.Series.Add(flow);

            if (enableExtra)
            {
                plotModel.Axes.Add(new LinearAxis() { Key = "EXTRA", PositionTier = 3, TextColor = extraColor});
                plotModel.Series.Add(extra);
            }
        }

        /// <summary>
        /// Each measurement is optional and handled independently. A missing value adds no point,
        /// so the series can differ in length. The time is plotted in seconds, so 2.5 s becomes x =
        /// 2.5.
        /// </summary>
        public void UpdateMeasuredValues(TimeSpan time, TaredValues values)
        {
            var runningTime = time.TotalSeconds;
            values.Weight.MatchSome(weight => Weight.Add(new DataPoint(runningTime, weight.Value)));
            values.Flow.MatchSome(flow => Flow.Add(new DataPoint(runningTime, flow.Value)));
            values.Pressure.MatchSome(pressure => Pressure.Add(new DataPoint(runningTime, pressure.Value)));
            values.ExtraValue.MatchSome(extra => Extra.Add(new DataPoint(runningTime, extra.Value)));

            // Passing true makes OxyPlot re-read the series points before redrawing, not just
            // repaint.
            plotModel.InvalidatePlot(true);
        }

        public void Clear()
        {
            Weight.Clear();
            Flow.Clear();
            Pressure.Clear();
            // Extra is cleared even when disabled, because UpdateMeasuredValues still adds points
            // to it.
            Extra.Clear();

            plotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// These expose the live point lists of the series, so changing them changes the plotted
        /// data directly.
        /// </summary>
        public IList<DataPoint> Weight => weight.Points;
        public IList<DataPoint> Flow => flow.Points;
        public IList<DataPoint> Pressure => pressure.Points;
        public IList<DataPoint> Extra => extra.Points;
        public Brush WeightBrush { get; }
        public Brush FlowBrush { get; }
        public Brush PressureBrush { get; }
        public Brush ExtraBrush { get; }
        public PlotModel PlotModel => plotModel;
        public Visibility ExtraEnabled { get; }
    }
}
