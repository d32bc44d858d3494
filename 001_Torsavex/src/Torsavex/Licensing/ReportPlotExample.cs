/*
 * Builds example Report objects that show how ReportPlot charts and dashboard widgets are put
 * together. Each public method creates a new Report, adds sections and content, and configures
 * ReportPlot instances through their chaining methods. Each chaining method returns the same plot,
 * so the calls can be strung together. The plots are registered with AddPlot under a string id,
 * and some reports also get dashboards holding ReportDashboardWidget entries with free-form Data
 * and Options. None of the shown methods reads or writes a field or calls another of these
 * methods, so they can be called in any order. Only CreateSalesReport reads the clock, so its
 * output changes with the current date.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides example diagram structures for reports
    /// </summary>
    public static partial class ReportPlotExample
    {
        /// <summary>
        /// Creates a sample report with various diagram types
        /// </summary>
        /// <returns>Sample report with diagrams</returns>
        public static Report CreateSalesReport()
        {
            // The chained calls are assigned to a Report variable, so WithDescription and
            // WithCustomField each return a Report. The Report produced by this chain is the one
            // the rest of the method adds to and finally returns.
            Report report = new Report("Sales Analytics Dashboard")
                                .WithDescription("Comprehensive sales analysis with various diagram types")
                                .WithCustomField("Department", "Sales Analytics");

            // Header section
            report.AddSection("Sales Report", "Sales analytics and trends", 1)
                  .WithContent("company-logo", ReportContentType.Image)
                  .WithContent("report-date", ReportContentType.Text,
                      value: $"Report Generated: {DateTime.Now:yyyy-MM-dd}");

            // Add some text
            report.AddContent("overview-header", text: "Executive Summary", type: ReportContentType.Header);
            // Unlike the header line above, this call passes no type argument, so the content gets
            // whatever type AddContent uses when none is given.
            report.AddContent("summary-text", text: "This report provides an overview of our sales performance across all regions.");

            // 1. Pie Chart - Sales by Region
            ReportPlot regionPieChart = new ReportPlot(ReportPlotType.Pie, "Sales by Region")
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Region Distribution",
                    ValueField = "sales",
                    ArgumentField = "region",
                    Data = new List<object>
                    {
                        new { region = "North America", sales = 450000 },
                        new { region = "Europe", sales = 380000 },
                        new { region = "Asia", sales = 520000 },
                        new { region = "South America", sales = 180000 },
                        new { region = "Africa", sales = 90000 }
                    }
                })
                .ConfigureLegend(true, "right")
                .SetHeight(400);

            // The five sales values total 1,620,000, and Asia's 520,000 is about 32.1 % of that.
            // ConfigureLegend(true, "right") and SetHeight(400) make ToDictionary emit legend
            // position "right" and a height of 400. This id differs from the ids of the other two
            // plots added in this method.
            report.AddPlot("sales-by-region", regionPieChart);

            // 2. Bar Chart - Monthly Sales
            ReportPlot monthlyBarChart = new ReportPlot(ReportPlotType.Bar, "Monthly Sales Comparison")
                .SetAxisTitles("Month", "Sales ($)")
                .AddSeries("2023", new List<object>
                {
                    new { month = "January", value = 320000 },
                    new { month = "February", value = 350000 },
                    new { month = "March", value = 380000 },
                    new { month = "April", value = 400000 },
                    new { month = "May", value = 420000 },
                    new { month = "June", value = 450000 }
                }
            )
                .AddSeries("2024", new List<object>
                {
                    new { month = "January", value = 350000 },
                    new { month = "February", value = 380000 },
                    new { month = "March", value = 410000 },
                    new { month = "April", value = 450000 },
                    new { month = "May", value = 480000 },
                    new { month = "June", value = 510000 }
                }
            )
                .ConfigureLegend(true, "top")
                .SetHeight(350);

            // Both series come from AddSeries(name, data), which sets only Name and Data.
            // ValueField and ArgumentField therefore stay null, even though every point carries
            // month and value properties; the pie above sets them explicitly. The two series cover
            // the same six months, January to June, so they line up point by point. ToDictionary
            // gives this plot a height of 350 and legend position "top".
            report.AddPlot("monthly-sales", monthlyBarChart);

            // 3. Line Chart - Sales Trend
            ReportPlot trendLineChart = new ReportPlot(ReportPlotType.Line, "Sales Trend Analysis")
                .SetAxisTitles("Time Period", "Sales ($)")
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Actual Sales",
                    ValueField = "actual",
                    ArgumentField = "period",
                    Data = new List<object>
                    {
                        new { period = "Q1 2023", actual = 980000 },
                        new { period = "Q2 2023", actual = 1050000 },
                        new { period = "Q3 2023", actual = 1120000 },
                        new { period = "Q4 2023", actual = 1250000 },
                        new { period = "Q1 2024", actual = 1080000 },
                        new { period = "Q2 2024", actual = 1160000 }
                    }
                })
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Forecasted Sales",
                    ValueField = "forecast",
                    ArgumentField = "period",
                    Data = new List<object>
                    {
                        new { period = "Q3 2024", forecast = 1220000 },
                        new { period = "Q4 2024", forecast = 1350000 },
                        new { period = "Q1 2025", forecast = 1150000 },
                        new { period = "Q2 2025", forecast = 1280000 }
                    }
                })
                .ConfigureLegend(true)
                .SetHeight(400);

            // The actual series ends at Q2 2024 and the forecast series starts at Q3 2024. The two
            // share the period argument field but no period value, so they join end to end.
            // ConfigureLegend(true) keeps the default position "outside", which the ReportPlot
            // constructor had already set.
            report.AddPlot("sales-trend", trendLineChart);

            // 4. Multi-metric diagram
            report.AddDashboard(new[] { "Key Performance Indicators", "Sales vs Target" }, 2)
                  .WithWidget(new ReportDashboardWidget
                  {
                      Id = "radar-performance",
                      Type = "Radar",
                      Title = "Department Performance",
                      Data = new List<object>
                      {
                          CreateDict("category", "Sales Growth", "value", 15, "target", 20),
                          CreateDict("category", "Market Share", "value", 22, "target", 25),
                          CreateDict("category", "Customer Satisfaction", "value", 8.5, "target", 9),
                          CreateDict("category", "Retention Rate", "value", 82, "target", 85),
                          CreateDict("category", "Order Efficiency", "value", 94, "target", 95),
                          CreateDict("category", "Response Time", "value", 92, "target", 90)
                      },
                      Options = new Dictionary<string, object>
                      {
                          ["plot"] = CreateDict("angleAxis", CreateDict("startAngle", 0), "valueAxis", CreateDict("min", 0))
                      }
                  });

            // 5. Combination chart
            report.AddDashboard(new[] { "Regional Analysis", "Performance Trends" })
                  .WithWidget(new ReportDashboardWidget
                  {
                      Id = "combo-regional",
                      Type = "Combination",
                      Title = "Regional Performance",
                      Data = new List<object>
                      {
                          new { region = "North America", sales = 450000, growth = 12 },
                          new { region = "Europe", sales = 380000, growth = 8 },
                          new { region = "Asia", sales = 520000, growth = 15 },
                          new { region = "South America", sales = 180000, growth = 22 },
                          new { region = "Africa", sales = 90000, growth = 18 }
                      },
                      Options = new Dictionary<string, object>
                      {
                          ["series"] = new List<object>
                          {
                              CreateDict("valueField", "sales", "name", "Sales", "axis", "primary", "type", "Bar"),
                              CreateDict("valueField", "growth", "name", "Growth %", "axis", "secondary", "type", "Line")
                          },
                          ["commonSeriesSettings"] = CreateDict("argumentField", "region"),
                          ["valueAxis"] = new List<object>
                          {
                              CreateDict("name", "primary", "position", "left", "title", "Sales ($)"),
                              CreateDict("name", "secondary", "position", "right", "title", "Growth (%)", "grid", CreateDict("visible", false))
                          }
                      }
                  });

            // 6. Product breakdown with nested donut
            report.AddDashboard(new[] { "Product Mix", "Category Analysis" })
                  .WithWidget(new ReportDashboardWidget
                  {
                      Id = "donut-nested",
                      Type = "NestedDonut",
                      Title = "Product Categories",
                      Data = new List<object>
                      {
                          CreateDict("category", "Hardware", "items", new List<object>
                          {
                              CreateDict("product", "Servers", "value", 150000),
                              CreateDict("product", "Workstations", "value", 120000),
                              CreateDict("product", "Peripherals", "value", 80000)
                          }),
                          CreateDict("category", "Software", "items", new List<object>
                          {
                              CreateDict("product", "Enterprise", "value", 180000),
                              CreateDict("product", "Professional", "value", 140000),
                              CreateDict("product", "Standard", "value", 90000)
                          }),
                          CreateDict("category", "Services", "items", new List<object>
                          {
                              CreateDict("product", "Support", "value", 100000),
                              CreateDict("product", "Consulting", "value", 80000),
                              CreateDict("product", "Training", "value", 60000)
                          })
                      },
                      Options = new Dictionary<string, object>
                      {
                          ["innerRadius"] = 0.3,
                          ["innerLabel"] = CreateDict("position", "inside"),
                          ["outerLabel"] = CreateDict("position", "outside")
                      }
                  })
                  .WithWidget(new ReportDashboardWidget
                  {
                      Id = "bullet-targets",
                      Type = "Bullet",
                      Title = "Target Achievement",
                      Data = new List<object>
                      {
                          CreateDict("metric", "Revenue", "actual", 1900000, "target", 1800000, "max", 2000000),
                          CreateDict("metric", "New Customers", "actual", 145, "target", 150, "max", 180),
                          CreateDict("metric", "Market Share", "actual", 22, "target", 25, "max", 30),
                          CreateDict("metric", "Customer Satisfaction", "actual", 8.5, "target", 9, "max", 10),
                          CreateDict("metric", "Order Efficiency", "actual", 94, "target", 95, "max", 100)
                      },
                      Options = new Dictionary<string, object>
                      {
                          ["layout"] = "horizontal",
                          ["labelPosition"] = "outside",
                          ["showValues"] = true
                      }
                  });

            // 7. Mixed diagram combinations
            report.AddDashboard(new[] { "Revenue Analysis", "Customer Metrics" })
                  .WithWidget(new ReportDashboardWidget
                  {
                      Id = "area-stacked",
                      Type = "StackedArea",
                      Title = "Revenue by Category",
                      Data = new List<object>
                      {
                          new { date = "2024-01", hardware = 320000, software = 280000, services = 200000 },
                          new { date = "2024-02", hardware = 350000, software = 250000, services = 180000 },
                          new { date = "2024-03", hardware = 380000, software = 230000, services = 220000 },
                          new { date = "2024-04", hardware = 400000, software = 210000, services = 200000 },
                          new { date = "2024-05", hardware = 420000, software = 220000, services = 210000 },
                          new { date = "2024-06", hardware = 450000, software = 240000, services = 200000 }
                      },
                      Options = new Dictionary<string, object>
                      {
                          ["commonSeriesSettings"] = CreateDict("argumentField", "date", "type", "StackedArea"),
                          ["valueAxis"] = new List<object>
                          {
                              CreateDict("grid", CreateDict("visible", true),
                                  "label", CreateDict("format", CreateDict("thousands", "K")))
                          }
                      }
                  })
                  .WithWidget(new ReportDashboardWidget
                  {
                      Id = "spline-growth",
                      Type = "Spline",
                      Title = "Growth Trends",
                      Data = new List<object>
                      {
                          new { month = "Jan", newCustomers = 120, churnRate = 2.1, satisfaction = 8.2 },
                          new { month = "Feb", newCustomers = 135, churnRate = 1.9, satisfaction = 8.3 },
                          new { month = "Mar", newCustomers = 145, churnRate = 1.8, satisfaction = 8.4 },
                          new { month = "Apr", newCustomers = 155, churnRate = 1.8, satisfaction = 8.5 },
                          new { month = "May", newCustomers = 140, churnRate = 1.9, satisfaction = 8.3 },
                          new { month = "Jun", newCustomers = 160, churnRate = 1.7, satisfaction = 8.6 }
                      },
                      Options = new Dictionary<string, object>
                      {
                          ["commonSeriesSettings"] = CreateDict(
                              "argumentField", "month",
                              "type", "Spline"
                          ),
                          ["series"] = new List<object>
                          {
                              CreateDict("valueField", "newCustomers", "name", "New Customers"),
                              CreateDict("valueField", "churnRate", "name", "Churn Rate %"),
                              CreateDict("valueField", "satisfaction", "name", "Satisfaction Score")
                          },
                          ["legend"] = CreateDict("visible", true, "position", "top")
                      }
                  });

            // KPI table
            report.AddSection("Key Performance Indicators", "Current KPI status", 2)
                  .WithContent("kpis", ReportContentType.Table,
                     rows: new object[][]
                     {
                         new object[] {
                             new { text = "Metric", align = "left" },
                             new { text = "Value", align = "center" }
                         },
                         new object[][] {
                             new object[] {"Revenue Growth","YoY","+15.2% ","$5.2M"},
                             new object[] {"Customer Growth","YoY","+8.5%","1,325"},
                             new object[] {"Average Order","Value","+6.2%","$185"},
                             new object[] {"Market Share","National","18.7%","#3"}
                         }
                     }
                  );

            // At this point the report holds two sections, two AddContent items, three plots added
            // with AddPlot, and four dashboards carrying six widgets in total. Nothing in this
            // method checks the shape of the widget Data or Options objects.
            return report;
        }

        /// <summary>
        /// Creates a report showing product distribution
        /// </summary>
        /// <returns>Report with product distribution diagrams</returns>
        public static Report CreateProductDistributionReport()
        {
            // Unlike CreateSalesReport, this report gets no description or custom field; only a
            // title is passed to the constructor.
            Report report = new Report("Product Distribution Analysis");

            // The AddSection result is not used further; the plots below are added to the report
            // itself through AddPlot.
            report.AddSection("Product Analysis", "Product distribution and performance", 1);

            // Product category pie chart
            ReportPlot categoryPie = new ReportPlot(ReportPlotType.Pie, "Product Category Distribution")
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Product Types",
                    ValueField = "value",
                    ArgumentField = "category",
                    Data = new List<object>
                    {
                        new { category = "Electronics", value = 35 },
                        new { category = "Software", value = 25 },
                        new { category = "Hardware", value = 20 },
                        new { category = "Services", value = 15 },
                        new { category = "Accessories", value = 5 }
                    }
                })
                .ConfigureLegend(true, "right");

            // The five category values add up to exactly 100 (35 + 25 + 20 + 15 + 5), so each can
            // be read directly as a share of the whole. No SetHeight call is made, so Height stays
            // null and ToDictionary leaves out the height key.
            report.AddPlot("category-distribution", categoryPie);

            // Top products bar chart
            ReportPlot topProductsBar = new ReportPlot(ReportPlotType.Bar, "Top 10 Products by Revenue")
                .SetAxisTitles("Product", "Revenue ($)")
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Revenue",
                    ValueField = "revenue",
                    ArgumentField = "product",
                    Data = new List<object>
                    {
                        new { product = "Product A", revenue = 450000 },
                        new { product = "Product B", revenue = 380000 },
                        new { product = "Product C", revenue = 350000 },
                        new { product = "Product D", revenue = 320000 },
                        new { product = "Product E", revenue = 290000 },
                        new { product = "Product F", revenue = 270000 },
                        new { product = "Product G", revenue = 250000 },
                        new { product = "Product H", revenue = 230000 },
                        new { product = "Product I", revenue = 210000 },
                        new { product = "Product J", revenue = 190000 }
                    }
                });

            // The ten revenue points are already in descending order, from 450,000 for Product A
            // down to 190,000 for Product J, and they total 2,940,000. This method sorts nothing,
            // so the list order is the only ordering applied. The plot keeps the constructor
            // defaults: the legend is shown at "outside" and animation is on.
            report.AddPlot("top-products", topProductsBar);

            // The returned report holds one section and the two plots added with the ids
            // "category-distribution" and "top-products".
            return report;
        }

        /// <summary>
        /// Creates a report showing performance metrics
        /// </summary>
        /// <returns>Report with performance diagrams</returns>
        public static Report CreatePerformanceReport()
        {
            // A title-only Report, like the one in CreateProductDistributionReport.
            Report report = new Report("Performance Metrics");

            // As in the other single-purpose reports, one level-1 section is added before any
            // plot.
            report.AddSection("Performance Overview", "Key performance indicators", 1);

            // Performance gauge
            ReportPlot gaugeChart = new ReportPlot(ReportPlotType.Gauge, "Overall Performance")
                .SetHeight(300);

            // The gauge has no series, so its figures live only in CustomOptions. AddCustomOption
            // writes through the dictionary indexer, so calling it again with "value" would
            // replace 78 rather than add a second entry.
            gaugeChart.AddCustomOption("value", 78);
            // A min of 0 and a max of 100 bound the scale, so the value 78 sits at (78 − 0) / (100
            // − 0) = 0.78 of the way along it.
            gaugeChart.AddCustomOption("min", 0);
            gaugeChart.AddCustomOption("max", 100);
            // The three ranges are contiguous (0–50, 50–75 and 75–100), share their boundary
            // values and together cover min to max. The value 78 falls in the last band, whose
            // color is "green". CustomOptions now has four entries, so ToDictionary emits them
            // under "options", while "series" is an empty list.
            gaugeChart.AddCustomOption("ranges", new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { ["from"] = 0, ["to"] = 50, ["color"] = "red" },
                new Dictionary<string, object> { ["from"] = 50, ["to"] = 75, ["color"] = "orange" },
                new Dictionary<string, object> { ["from"] = 75, ["to"] = 100, ["color"] = "green" }
            });

            // SetHeight(300) was chained before the option calls. Each of these methods returns
            // the same plot instance, so gaugeChart carries both the height and all four options
            // by the time it is added.
            report.AddPlot("performance-gauge", gaugeChart);

            // Performance trend line
            ReportPlot performanceTrend = new ReportPlot(ReportPlotType.Line, "Performance Over Time")
                .SetAxisTitles("Date", "Performance Score")
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Overall Performance",
                    ValueField = "score",
                    ArgumentField = "date",
                    Data = new List<object>
                    {
                        new { date = "2024-01", score = 65 },
                        new { date = "2024-02", score = 68 },
                        new { date = "2024-03", score = 72 },
                        new { date = "2024-04", score = 70 },
                        new { date = "2024-05", score = 75 },
                        new { date = "2024-06", score = 78 }
                    }
                });

            // The trend's last score, 78 for 2024-06, matches the gauge value set above. The six
            // points rise from 65, with one dip at 2024-04 (72 to 70).
            report.AddPlot("performance-trend", performanceTrend);

            // Returns a report with one section and two plots, the gauge and the trend line.
            return report;
        }

        /// <summary>
        /// Creates a report showing usage statistics
        /// </summary>
        /// <returns>Report with usage diagrams</returns>
        public static Report CreateUsageReport()
        {
            // A title-only report. The plots below set their axis titles by assigning properties
            // rather than through SetAxisTitles.
            Report report = new Report("Usage Statistics");

            // This single level-1 section precedes both usage plots.
            report.AddSection("Usage Analytics", "Feature usage and trends", 1);

            // Usage by feature - both bar and pie charts
            ReportPlot featureBar = new ReportPlot(ReportPlotType.HorizontalBar, "Most Used Features");
            // Assigning XAxisTitle and YAxisTitle directly has the same effect as calling
            // SetAxisTitles with both values. ToDictionary emits each title only when it is not
            // null or empty.
            featureBar.XAxisTitle = "Usage Count";
            featureBar.YAxisTitle = "Feature";

            // AddSeries returns the plot, but that result can be ignored because the series goes
            // into featureBar's own Series list. The six usage counts run from highest (Dashboard,
            // 5420) to lowest (Help, 980) and total 15,530.
            featureBar.AddSeries(new ReportPlotSeries
            {
                Name = "Monthly Usage",
                ValueField = "usage",
                ArgumentField = "feature",
                Data = new List<object>
                {
                    new { feature = "Dashboard", usage = 5420 },
                    new { feature = "Reports", usage = 3850 },
                    new { feature = "Export", usage = 2140 },
                    new { feature = "API", usage = 1890 },
                    new { feature = "Settings", usage = 1250 },
                    new { feature = "Help", usage = 980 }
                }
            });

            // No ConfigureLegend call is made, so ToDictionary reports the legend as shown at
            // "outside", and Animated is still true from the constructor.
            report.AddPlot("feature-usage", featureBar);

            // Daily trend
            ReportPlot dailyTrend = new ReportPlot(ReportPlotType.Area, "Daily Active Users");
            // Same pattern as featureBar: direct property assignment takes the place of
            // SetAxisTitles.
            dailyTrend.XAxisTitle = "Date";
            dailyTrend.YAxisTitle = "Users";

            // The dates use the same 2024-01 to 2024-06 labels as the performance trend. Users
            // rise from 1250 to 1650, with one drop at 2024-04 (1420 to 1380).
            dailyTrend.AddSeries(new ReportPlotSeries
            {
                Name = "Active Users",
                ValueField = "users",
                ArgumentField = "date",
                Data = new List<object>
                {
                    new { date = "2024-01", users = 1250 },
                    new { date = "2024-02", users = 1320 },
                    new { date = "2024-03", users = 1420 },
                    new { date = "2024-04", users = 1380 },
                    new { date = "2024-05", users = 1520 },
                    new { date = "2024-06", users = 1650 }
                }
            });

            // Neither usage plot calls SetHeight, so both serialize without a height key.
            report.AddPlot("daily-users", dailyTrend);

            // Returns a report with one section and two plots, added as "feature-usage" and
            // "daily-users".
            return report;
        }

        /// <summary>
        /// Creates a comprehensive example report showing all available diagram types
        /// </summary>
        /// <returns>Example report with all diagram types</returns>
        public static Report CreateComprehensiveReport()
        {
            // The fully qualified name picks out the Torsavex.Licensing Report type by name.
            Torsavex.Licensing.Report report = new Torsavex.Licensing.Report("Comprehensive Analytics Report")
                .WithDescription("Example report demonstrating all available diagram types")
                .WithCustomField("Template", "Comprehensive");

            // Add header
            report.AddSection("Analytics Dashboard", "All diagram types demonstration", 1);

            // Bar Chart
            ReportPlot barChart = new ReportPlot(ReportPlotType.Bar, "Bar Chart Example")
                .SetAxisTitles("Category", "Value")
                .AddSeries("Sales", new List<object>
                {
                    new { category = "Q1", value = 320000 },
                    new { category = "Q2", value = 380000 },
                    new { category = "Q3", value = 350000 },
                    new { category = "Q4", value = 420000 }
                })
                .SetHeight(300);

            // The four quarterly values total 1,470,000 (320,000 + 380,000 + 350,000 + 420,000).
            // As with the monthly chart in CreateSalesReport, this series comes from
            // AddSeries(name, data), so ValueField and ArgumentField are left null.
            report.AddPlot("bar-chart", barChart);

            // Line Chart
            ReportPlot lineChart = new ReportPlot(ReportPlotType.Line, "Line Chart Example")
                .SetAxisTitles("Month", "Score")
                .AddSeries("Performance", new List<object>
                {
                    new { month = "Jan", score = 65 },
                    new { month = "Feb", score = 68 },
                    new { month = "Mar", score = 72 },
                    new { month = "Apr", score = 70 },
                    new { month = "May", score = 75 },
                    new { month = "Jun", score = 78 }
                })
                .SetHeight(300);

            // The six Jan–Jun scores are the same 65-to-78 sequence used in
            // CreatePerformanceReport, here stored under month and score property names instead of
            // date and score.
            report.AddPlot("line-chart", lineChart);

            // Pie Chart
            ReportPlot pieChart = new ReportPlot(ReportPlotType.Pie, "Pie Chart Example")
                .AddSeries(new ReportPlotSeries
                {
                    Name = "Distribution",
                    ValueField = "value",
                    ArgumentField = "category",
                    Data = new List<object>
                    {
                        new { category = "Category A", value = 35 },
                        new { category = "Category B", value = 25 },
                        new { category = "Category C", value = 20 },
                        new { category = "Category D", value = 15 },
                        new { category = "Category E", value = 5 }
                    }
                })
                .ConfigureLegend(true, "right")
                .SetHeight(350);

            // As in CreateProductDistributionReport, the five values sum to 100; only the category
            // labels differ.
            report.AddPlot("pie-chart", pieChart);

            // Area Chart
            ReportPlot areaChart = new ReportPlot(ReportPlotType.Area, "Area Chart Example")
                .SetAxisTitles("Date", "Level")
                .AddSeries("Trend", new List<object>
                {
                    new { date = "Mon", level = 45 },
                    new { date = "Tue", level = 52 },
                    new { date = "Wed", level = 48 },
                    new { date = "Thu", level = 55 },
                    new { date = "Fri", level = 51 }
                })
                .SetHeight(300);

            // The five weekday levels range from 45 to 55. Like the other name-and-data series,
            // this one sets no value or argument field.
            report.AddPlot("area-chart", areaChart);

            // Gauge Chart
            ReportPlot gaugeChart = new ReportPlot(ReportPlotType.Gauge, "Gauge Chart Example")
                .SetHeight(300);

            // These four options repeat the gauge setup in CreatePerformanceReport exactly, with
            // the value 78 inside the 75–100 band. Each method builds its own ranges list and
            // dictionaries, so changing one report's ranges does not affect the other.
            gaugeChart.AddCustomOption("value", 78);
            gaugeChart.AddCustomOption("min", 0);
            gaugeChart.AddCustomOption("max", 100);
            gaugeChart.AddCustomOption("ranges", new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { ["from"] = 0, ["to"] = 50, ["color"] = "red" },
                new Dictionary<string, object> { ["from"] = 50, ["to"] = 75, ["color"] = "orange" },
                new Dictionary<string, object> { ["from"] = 75, ["to"] = 100, ["color"] = "green" }
            });

            // After this call the report has five plots, one for each ReportPlot type used here:
            // Bar, Line, Pie, Area and Gauge. The remaining chart kinds are expressed as dashboard
            // widgets whose Type is a plain string rather than a ReportPlotType value.
            report.AddPlot("gauge-chart", gaugeChart);

            // Add dashboard widgets for other chart types
            var dashboard = report.AddDashboard(new[] { "Advanced Charts" });

            // Donut Chart
            dashboard.WithWidget(new ReportDashboardWidget
            {
                Id = "donut-example",
                Type = "Donut",
                Title = "Donut Chart Example",
                Data = new List<object>
                {
                    new { category = "Sales", value = 450000 },
                    new { category = "Marketing", value = 320000 },
                    new { category = "Operations", value = 380000 },
                    new { category = "R&D", value = 280000 }
                },
                Width = 5
            });

            // Spline Chart
            dashboard.WithWidget(new ReportDashboardWidget
            {
                Id = "spline-example",
                Type = "Spline",
                Title = "Spline Chart Example",
                Data = new List<object>
                {
                    new { period = "W1", value = 450 },
                    new { period = "W2", value = 520 },
                    new { period = "W3", value = 480 },
                    new { period = "W4", value = 550 }
                },
                Width = 7
            });

            // Scatter Chart
            dashboard.WithWidget(new ReportDashboardWidget
            {
                Id = "scatter-example",
                Type = "Scatter",
                Title = "Scatter Chart Example",
                Data = new List<object>
                {
                    new { x = 10, y = 20, size = 5 },
                    new { x = 15, y = 25, size = 8 },
                    new { x = 20, y = 30, size = 6 },
                    new { x = 25, y = 35, size = 10 },
                    new { x = 30, y = 40, size = 7 }
                },
                Width = 6
            });

            // Bullet Chart
            dashboard.WithWidget(new ReportDashboardWidget
            {
                Id = "bullet-example",
                Type = "Bullet",
                Title = "Bullet Chart Example",
                Data = new List<object>
                {
                    new { metric = "Sales Target", actual = 85, target = 90, max = 100 },
                    new { metric = "Customer Satisfaction", actual = 78, target = 85, max = 100 }
                },
                Height = 150,
                Width = 6
            });

            // All four widgets sit on the single "Advanced Charts" dashboard. Their Width values
            // pair up to 12: 5 + 7 for donut and spline, and 6 + 6 for scatter and bullet. Only
            // the bullet widget sets a Height (150). The scatter points carry x, y and size
            // properties instead of a category and a value.
            return report;
        }
    }
}
