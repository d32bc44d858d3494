namespace Torsavex.Licensing
{
    /// <summary>
    /// The kind of chart a report plot draws.
    /// </summary>
    public enum ReportPlotType
    {
        Pie,
        Bar,
        Line,
        Area,
        HorizontalBar,
        Gauge
    }
}
