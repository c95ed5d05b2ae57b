/*
 * Draws a revenue bar chart from a report model: a y-axis column, three horizontal gridlines and
 * one bar per model entry, with an optional label row beneath. Render stores the model and calls
 * Build, which throws away and rebuilds the whole visual tree. A theme change rebuilds the chart
 * from the stored model, so brushes are looked up again for the new theme.
 */
using Bills.App.DesignSystem;
using Bills.App.ViewModels.Reports;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace Bills.App.Views.Reports;

public sealed class ReportTrendChart : UserControl
{
    /// <summary>
    /// Shared by the plot row height and the bar scaling, so a bar with Ratio 1 fills the plot row
    /// exactly.
    /// </summary>
    const double ChartHeight = 150;
    /// <summary>
    /// Floor height that keeps zero and tiny bars visible and hoverable; for example, a Ratio of
    /// 0.005 gives 0.75 and is raised to 2.
    /// </summary>
    const double ZeroBarHeight = 2;

    /// <summary>
    /// Kept after Render so a theme change can redraw without the caller.
    /// </summary>
    ReportTrendChartModel? _model;

    public ReportTrendChart()
    {
        IsTabStop = false;
        HorizontalAlignment = HorizontalAlignment.Stretch;
        AutomationProperties.SetName(this, "Revenue by period");

        // Brushes are fixed values taken once per Build, so without this rebuild the colors would
        // keep the old theme.
        ActualThemeChanged += (_, _) => Build();
    }

    public void Render(ReportTrendChartModel model)
    {
        _model = model;
        Build();
    }

    void Build()
    {
        ReportTrendChartModel? model = _model;
        // A missing or empty model clears the control instead of drawing empty axes.
        if (model is null || model.Bars.Count == 0)
        {
            Content = null;
            return;
        }

        // All brushes are resolved against this control once per build and reused for every
        // element.
        Brush accent = Ds.Brush("AccentFillColorDefaultBrush", this);
        Brush zero = Ds.Brush("ControlStrokeColorDefaultBrush", this);
        Brush divider = Ds.Brush("DividerStrokeColorDefaultBrush", this);
        Brush secondaryCaption = Ds.Brush("TextFillColorSecondaryBrush", this);
        Brush axis = Ds.Brush("TextFillColorSecondaryBrush", this);
        Style caption = Ds.Style("CaptionTextBlockStyle");
        Style? subtleButton = Ds.Style("DsPlainButtonStyle");

        // Column 0 holds the auto-width y axis and column 1 the plot; row 0 is the fixed-height
        // plot and row 1 the bar labels.
        Grid chart = new()
        {
            ColumnSpacing = 8,
            RowSpacing = 4
        };
        chart.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        chart.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        chart.RowDefinitions.Add(new RowDefinition { Height = new GridLength(ChartHeight) });
        chart.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        Grid yAxis = new() { MinWidth = 28 };
        // Index 0 is the bottom, so YLabels are read lowest value first; at most three are drawn
        // and any extra are ignored.
        VerticalAlignment[] aligns =
        {
            VerticalAlignment.Bottom, VerticalAlignment.Center, VerticalAlignment.Top
        };
        for (int i = 0; i < 3 && i < model.YLabels.Count; i++)
        {
            // The -8 margins push the bottom label down and the top label up so each text centers
            // on its edge gridline rather than sitting inside the plot.
            TextBlock label = new()
            {
                Text = model.YLabels[i],
                Style = caption,
                Foreground = axis,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = aligns[i],
                Margin = i == 0
                    ? new Thickness(0, 0, 0, -8)
                    : i == 2
                        ? new Thickness(0, -8, 0, 0)
                        : new Thickness(0)
            };
            // Tabular digits give every numeral equal width, so right-aligned values line up.
            Typography.SetNumeralAlignment(label, FontNumeralAlignment.Tabular);
            yAxis.Children.Add(label);
        }
        // Axis labels are hidden from screen readers because each bar announces its own value.
        AutomationProperties.SetAccessibilityView(yAxis, AccessibilityView.Raw);
        chart.Children.Add(yAxis);

        // Gridlines use the same three alignments as the labels and ignore hit testing, so pointer
        // input reaches the bars underneath.
        Grid gridLines = new() { IsHitTestVisible = false };
        foreach (VerticalAlignment a in aligns)
        {
            gridLines.Children.Add(new Rectangle
            {
                Height = 1,
                Fill = divider,
                VerticalAlignment = a,
                HorizontalAlignment = HorizontalAlignment.Stretch
            });
        }
        Grid.SetColumn(gridLines, 1);
        chart.Children.Add(gridLines);

        int n = model.Bars.Count;
        // Gap is applied on both sides of each bar: 25 bars get 1.5, 10 bars get 3, and 5 bars get
        // 6.
        double gap = n > 20 ? 1.5 : n > 8 ? 3 : 6;

        Grid bars = new();
        Grid labelRow = new();
        // Both grids get identical equal star columns, so label i sits centered under bar i.
        for (int i = 0; i < n; i++)
        {
            bars.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            labelRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        }

        for (int i = 0; i < n; i++)
        {
            ReportTrendBarViewModel bar = model.Bars[i];
            // Ratio 0.4 gives 60; any Value of zero or less gets the floor height whatever its
            // Ratio, and is drawn with the zero brush.
            double barHeight = bar.Value > 0 ? Math.Max(ZeroBarHeight, bar.Ratio * ChartHeight) : ZeroBarHeight;

            Rectangle fill = new()
            {
                Height = barHeight,
                RadiusX = 4,
                RadiusY = 4,
                MaxWidth = 44,
                Fill = bar.Value > 0 ? accent : zero,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(gap, 0, gap, 0)
            };

            FrameworkElement cell;
            // Bars with a command become buttons; bottom content alignment keeps the fill on the
            // baseline inside the stretched button.
            if (bar.Open is not null)
            {
                Button button = new()
                {
                    Content = fill,
                    Command = bar.Open,
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(4),
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Bottom
                };
                // The custom style is applied only when the lookup returns one; otherwise the
                // button keeps its default style.
                if (subtleButton is not null)
                {
                    button.Style = subtleButton;
                }
                cell = button;
            }
            else
            {
                // The transparent background makes the whole column hit-testable, so the tooltip
                // appears above short bars too.
                Grid hit = new() { Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent) };
                hit.Children.Add(fill);
                cell = hit;
            }
            string tip = $"{bar.LongLabel} · {bar.ValueText}";
            ToolTipService.SetToolTip(cell, tip);
            AutomationProperties.SetName(cell, $"{bar.LongLabel}: {bar.ValueText}");
            Grid.SetColumn(cell, i);
            bars.Children.Add(cell);

            // Skipped labels still leave their columns in place, so the remaining labels keep
            // their positions.
            if (bar.ShowLabel)
            {
                TextBlock label = new()
                {
                    Text = bar.Label,
                    Style = caption,
                    Foreground = secondaryCaption,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.NoWrap
                };
                Grid.SetColumn(label, i);
                labelRow.Children.Add(label);
            }
        }
        Grid.SetColumn(bars, 1);
        chart.Children.Add(bars);

        AutomationProperties.SetAccessibilityView(labelRow, AccessibilityView.Raw);
        Grid.SetColumn(labelRow, 1);
        Grid.SetRow(labelRow, 1);
        chart.Children.Add(labelRow);

        // Replacing Content drops the previous tree built by an earlier call.
        Content = chart;
    }
}
