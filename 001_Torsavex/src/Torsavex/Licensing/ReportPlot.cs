using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a series of data points for plotting
    /// </summary>
    public class ReportPlotSeries
    {
        /// <summary>
        /// Gets or sets the series name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the series data
        /// </summary>
        public List<object> Data { get; set; }

        /// <summary>
        /// Gets or sets the field to use for values
        /// </summary>
        public string ValueField { get; set; }

        /// <summary>
        /// Gets or sets the field to use for arguments (x-axis)
        /// </summary>
        public string ArgumentField { get; set; }

        /// <summary>
        /// Initializes a new instance of ReportPlotSeries
        /// </summary>
        public ReportPlotSeries()
        {
            // Data starts as an empty list so callers can add points without a null check.
            Data = new List<object>();
        }

        /// <summary>
        /// Initializes a new instance of ReportPlotSeries with name
        /// </summary>
        /// <param name="name">Series name</param>
        public ReportPlotSeries(string name)
        {
            Name = name;
            Data = new List<object>();
        }

        /// <summary>
        /// Initializes a new instance of ReportPlotSeries with name and data
        /// </summary>
        /// <param name="name">Series name</param>
        /// <param name="data">Series data</param>
        public ReportPlotSeries(string name, List<object> data)
        {
            Name = name;
            // A null data argument is replaced with an empty list, so Data is never null straight
            // after construction; the property setter can still assign null later.
            Data = data ?? new List<object>();
        }
    }

    /// <summary>
    /// Represents a plot in a license report
    /// </summary>
    public class ReportPlot
    {
        /// <summary>
        /// Gets or sets the plot type
        /// </summary>
        public ReportPlotType Type { get; set; }

        /// <summary>
        /// Gets or sets the plot title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the X-axis title
        /// </summary>
        public string XAxisTitle { get; set; }

        /// <summary>
        /// Gets or sets the Y-axis title
        /// </summary>
        public string YAxisTitle { get; set; }

        /// <summary>
        /// Gets the plot series
        /// </summary>
        public List<ReportPlotSeries> Series { get; private set; }

        /// <summary>
        /// Gets or sets the plot height in pixels
        /// </summary>
        public int? Height { get; set; }

        /// <summary>
        /// Gets or sets whether to show the legend
        /// </summary>
        public bool ShowLegend { get; set; }

        /// <summary>
        /// Gets or sets the legend position
        /// </summary>
        public string LegendPosition { get; set; }

        /// <summary>
        /// Gets or sets whether to animate the plot
        /// </summary>
        public bool Animated { get; set; }

        /// <summary>
        /// Gets or sets additional plot options
        /// </summary>
        public Dictionary<string, object> CustomOptions { get; set; }

        /// <summary>
        /// Initializes a new instance of ReportPlot
        /// </summary>
        public ReportPlot()
        {
            // This constructor repeats the defaults of the two-argument one; a change to one
            // default must be made in both.
            Series = new List<ReportPlotSeries>();
            ShowLegend = true;
            // "outside" is also the default for ConfigureLegend's position parameter, so both
            // places should agree.
            LegendPosition = "outside";
            Animated = true;
            CustomOptions = new Dictionary<string, object>();
        }

        /// <summary>
        /// Initializes a new instance of ReportPlot with type and title
        /// </summary>
        /// <param name="type">Plot type</param>
        /// <param name="title">Plot title</param>
        public ReportPlot(ReportPlotType type, string title)
        {
            // Every property the parameterless constructor sets is also set here, because this
            // overload does not chain to it.
            Type = type;
            Title = title;
            Series = new List<ReportPlotSeries>();
            ShowLegend = true;
            LegendPosition = "outside";
            Animated = true;
            CustomOptions = new Dictionary<string, object>();
        }

        /// <summary>
        /// Adds a series to the plot
        /// </summary>
        /// <param name="series">Series to add</param>
        /// <returns>This plot instance</returns>
        public ReportPlot AddSeries(ReportPlotSeries series)
        {
            // Only this overload rejects null; the name-and-data overload always builds a fresh
            // series itself.
            if (series == null)
                throw new ArgumentNullException(nameof(series));

            Series.Add(series);
            return this;
        }

        /// <summary>
        /// Adds a series to the plot
        /// </summary>
        /// <param name="name">Series name</param>
        /// <param name="data">Series data</param>
        /// <returns>This plot instance</returns>
        public ReportPlot AddSeries(string name, List<object> data)
        {
            // ValueField and ArgumentField are left null on a series built here, so a renderer
            // must infer its fields from the data.
            Series.Add(new ReportPlotSeries(name, data));
            return this;
        }

        /// <summary>
        /// Sets the axis titles
        /// </summary>
        /// <param name="xAxisTitle">X-axis title</param>
        /// <param name="yAxisTitle">Y-axis title</param>
        /// <returns>This plot instance</returns>
        public ReportPlot SetAxisTitles(string xAxisTitle, string yAxisTitle)
        {
            XAxisTitle = xAxisTitle;
            YAxisTitle = yAxisTitle;
            return this;
        }

        /// <summary>
        /// Sets the plot height
        /// </summary>
        /// <param name="height">Height in pixels</param>
        /// <returns>This plot instance</returns>
        public ReportPlot SetHeight(int height)
        {
            Height = height;
            return this;
        }

        /// <summary>
        /// Sets legend options
        /// </summary>
        /// <param name="show">Whether to show the legend</param>
        /// <param name="position">Legend position</param>
        /// <returns>This plot instance</returns>
        public ReportPlot ConfigureLegend(bool show, string position = "outside")
        {
            ShowLegend = show;
            // Position is stored as given, null included; ToDictionary then writes it under
            // "legend".
            LegendPosition = position;
            return this;
        }

        /// <summary>
        /// Adds a custom option to the plot
        /// </summary>
        /// <param name="key">Option key</param>
        /// <param name="value">Option value</param>
        /// <returns>This plot instance</returns>
        public ReportPlot AddCustomOption(string key, object value)
        {
            // The indexer overwrites an existing key, so the last value added for a key wins. A
            // null CustomOptions, which the public setter allows, throws here.
            CustomOptions[key] = value;
            return this;
        }

        /// <summary>
        /// Converts the plot to a dictionary for serialization
        /// </summary>
        /// <returns>Dictionary representation</returns>
        public Dictionary<string, object> ToDictionary()
        {
            // Type, title, series and legend are always written, even when null; Series goes in by
            // reference, not as a copy.
            var plotDict = new Dictionary<string, object>
            {
                ["type"] = Type.ToString(),
                ["title"] = Title,
                ["series"] = Series,
                ["legend"] = new Dictionary<string, object>
                {
                    ["show"] = ShowLegend,
                    ["position"] = LegendPosition
                }
            };

            // Axis titles that are null or empty are left out entirely rather than written as
            // empty strings.
            if (!string.IsNullOrEmpty(XAxisTitle))
                plotDict["xAxisTitle"] = XAxisTitle;

            if (!string.IsNullOrEmpty(YAxisTitle))
                plotDict["yAxisTitle"] = YAxisTitle;

            if (Height.HasValue)
                plotDict["height"] = Height.Value;

            // Only true is written; when Animated is false the key is absent, so a consumer must
            // treat a missing key as false.
            if (Animated)
                plotDict["animated"] = true;

            // The null-conditional yields null when CustomOptions is null, and null > 0 is false,
            // so a null or empty map adds no "options" key.
            if (CustomOptions?.Count > 0)
                plotDict["options"] = CustomOptions;

            return plotDict;
        }
    }
}
