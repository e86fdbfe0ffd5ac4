/*
 * Holds the live chart of a running test. Weight, pressure and gas flow each get a line series
 * tied to its own coloured y axis by a shared key; the extra series is optional.
 * UpdateMeasuredValues takes the elapsed time and one set of readings. Each reading that is
 * present becomes a point at the elapsed seconds, and absent ones add nothing. After the update
 * the plot is redrawn. The point lists are exposed directly.
 */
using System;
using System.Collections.Generic;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
namespace filtratest
{
    public class RunningModel
    {
	    private readonly LineSeries weight;
	    private readonly LineSeries pressure;
	    private readonly LineSeries flow;
	    private readonly LineSeries extra;
	    private readonly PlotModel plotModel;

	    public RunningModel (bool enableExtra)
	    {
            plotModel = new PlotModel {
			    LegendBorder = OxyColors.Black,
			    LegendBackground = OxyColors.White,
			    LegendPosition = LegendPosition.BottomLeft,
			    LegendPlacement = LegendPlacement.Outside,
            };
            // Each colour is used for both a series and its axis text, so a reader can match every
            // axis to its line.
            var weightColor = OxyColor.FromRgb(10, 20, 170);
            var pressureColor = OxyColor.FromRgb(200, 141, 0);
            var flowColor = OxyColor.FromRgb(204, 0, 0);
            var extraColor = OxyColor.FromRgb(160, 0, 200);
            weight = new LineSeries {
			    Title = Utils.Translated.FromKey("WEIGHT"),
                YAxisKey = "WEIGHT",
			    Color = weightColor
		    };
            pressure = new LineSeries {
			    Title = Utils.Translated.FromKey("PRESSURE"),
                YAxisKey = "PRESSURE",
                Color = pressureColor,
            };
            flow = new LineSeries {
			    Title = Utils.Translated.FromKey("GAS_FLOW"),
                YAxisKey = "GAS_FLOW",
                Color = flowColor,
            };
            // The extra series is always created, even when it is disabled, so Extra never returns
            // null. Points are still collected into it, but they are only drawn when enableExtra
            // added the series and its axis.
            extra= new LineSeries {
			    Title = Utils.Translated.FromKey("EXTRA"),
                YAxisKey = "EXTRA",
				Color = extraColor,
            };
            // The axes leave Position at OxyPlot's default, the left side. PositionTier stacks
            // them outward: flow at tier 0 lies nearest the plot, then pressure, then weight, and
            // extra at tier 3 when it is enabled.
            var weightAxis = new LinearAxis {
                Key = "WEIGHT",
                PositionTier = 2,
                TextColor = weightColor,
            };
            var pressureAxis = new LinearAxis {
                Key = "PRESSURE",
                PositionTier = 1,
                TextColor = pressureColor,
            };
            var flowAxis = new LinearAxis {
                Key = "GAS_FLOW",
                TextColor = flowColor,
            };
            plotModel.Axes.Add(weightAxis);
            plotModel.Axes.Add(pressureAxis);
            plotModel.Axes.Add(flowAxis);
            plotModel.Series.Add(weight);
            plotModel.Series.Add(pressure);
            plotModel.Series.Add(flow);
            // When enableExtra is false, the EXTRA axis and series are never added, so the plot
            // shows only three quantities.
            if (enableExtra) {
                var extraAxis = new LinearAxis {
                    Key = "EXTRA",
                    PositionTier = 3,
                    TextColor = extraColor,
                };
                plotModel.Axes.Add(extraAxis);
                plotModel.Series.Add(extra);
            }
	    }

	    public void UpdateMeasuredValues (TimeSpan time,
                                          Domain.MeasuredValues values)
	    {
		    // The x value is the elapsed time in seconds as a double, e.g. 1 min 30.5 s gives
		    // 90.5.
		    var x = time.TotalSeconds;
            // Each reading is an Option, and MatchSome adds a point only when a value exists. A
            // failed reading therefore adds no point instead of a zero that would drag the line
            // down.
            values.Weight.MatchSome(weight =>
	            Weight.Add(new DataPoint(x, weight.Value)));
            values.Flow.MatchSome(flow =>
	            Flow.Add(new DataPoint(x, flow.Value))
            );
            values.Pressure.MatchSome(pressure =>
	            Pressure.Add(new DataPoint(x, pressure.Value))
            );
            values.ExtraValue.MatchSome(extra =>
	            Extra.Add(new DataPoint(x, extra.Value))
            );
            // InvalidatePlot(true) makes OxyPlot refresh the series data and redraw; without it
            // the new points would stay undrawn until something else invalidates the plot.
            plotModel.InvalidatePlot(true);
	    }

	    /// <summary>
	    /// These are the series' own point lists, so adding to them changes what is drawn at the
	    /// next redraw.
	    /// </summary>
	    public IList<DataPoint> Weight => weight.Points;

        public IList<DataPoint> Flow => flow.Points;

        public IList<DataPoint> Pressure => pressure.Points;

        public IList<DataPoint> Extra => extra.Points;

	    public PlotModel PlotModel => plotModel;
	}
}
