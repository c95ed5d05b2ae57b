/*
 * Render stores the slices and the two centre texts, then Build redraws the whole chart from those
 * stored fields. A theme change also calls Build, so the status colours and the secondary text
 * brush are fetched again for the new theme. Arc turns a start angle and a sweep into a path on a
 * circle of fixed size.
 */
using Bills.App.DesignSystem;
using Bills.App.ViewModels.Reports;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;

namespace Bills.App.Views.Reports;

/// <summary>
/// The status mix as a donut: one ring segment per status, in its status colour, sized by its
/// share of the total, with the total and the invoice count in the middle. Tapping a segment
/// opens that status's drill-down.
/// </summary>
public sealed class ReportDonutChart : UserControl
{
    /// <summary>
    /// The host grid is this size in both directions, so the arc geometry below depends on it.
    /// </summary>
    const double Diameter = 160;
    /// <summary>
    /// Stroke width of each segment; half of it falls on each side of the arc radius.
    /// </summary>
    const double Thickness = 22;

    IReadOnlyList<ReportDonutSliceViewModel> _slices = [];
    string _total = "";
    string _count = "";

    public ReportDonutChart()
    {
        IsTabStop = false;
        AutomationProperties.SetName(this, "Invoices by status");
        ActualThemeChanged += (_, _) => Build();
    }

    public void Render(IReadOnlyList<ReportDonutSliceViewModel> slices, string total, string count)
    {
        _slices = slices;
        _total = total;
        _count = count;
        Build();
    }

    void Build()
    {
        // With no positive total there is nothing to share out, so the chart is cleared, which
        // also keeps the division by sum below from running on zero.
        double sum = _slices.Sum(s => s.Total);
        if (sum <= 0)
        {
            Content = null;
            return;
        }

        Grid host = new() { Width = Diameter, Height = Diameter };
        // In screen coordinates y grows downward, so -90 degrees is the top and increasing angles
        // run clockwise.
        double start = -90;
        foreach (ReportDonutSliceViewModel slice in _slices.Where(s => s.Total > 0))
        {
            // An arc that ends where it starts draws nothing, so a slice that holds the whole
            // total is capped just under 360. For example, totals 30 and 90 give sum 120, so the
            // sweeps are 90 and 270 degrees, running from -90 to 0 and from 0 to 270.
            double sweep = Math.Min(359.99, slice.Total / sum * 360);
            Microsoft.UI.Xaml.Shapes.Path segment = new()
            {
                Data = Arc(start, sweep),
                Stroke = Ds.StatusForeground(slice.State, this),
                StrokeThickness = Thickness,
            };
            AutomationProperties.SetName(segment, $"{slice.State}, {slice.TotalText}");
            ReportDonutSliceViewModel picked = slice;
            segment.Tapped += (_, _) => { if (picked.Open.CanExecute(null)) picked.Open.Execute(null); };
            host.Children.Add(segment);
            // The start advances by the uncapped share, so each segment begins where the previous
            // share ends.
            start += slice.Total / sum * 360;
        }

        StackPanel centre = new() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        centre.Children.Add(new TextBlock { Text = _total, Style = Ds.Style("BodyStrongTextBlockStyle"), HorizontalAlignment = HorizontalAlignment.Center });
        centre.Children.Add(new TextBlock { Text = _count, Style = Ds.Style("CaptionTextBlockStyle"), Foreground = Ds.Brush("TextFillColorSecondaryBrush", this), HorizontalAlignment = HorizontalAlignment.Center });
        host.Children.Add(centre);
        Content = host;
    }

    /// <summary>A ring segment from <paramref name="start"/> degrees, clockwise over <paramref name="sweep"/> degrees.</summary>
    static Geometry Arc(double start, double sweep)
    {
        // The radius runs along the middle of the stroke, so the outer edge lands on the grid's
        // edge: (160 - 22) / 2 + 11 = 80.
        double r = (Diameter - Thickness) / 2;
        double c = Diameter / 2;
        Point At(double degrees) => new(c + r * Math.Cos(degrees * Math.PI / 180), c + r * Math.Sin(degrees * Math.PI / 180));

        PathFigure figure = new() { StartPoint = At(start), IsClosed = false };
        figure.Segments.Add(new ArcSegment
        {
            Point = At(start + sweep),
            Size = new Size(r, r),
            SweepDirection = SweepDirection.Clockwise,
            IsLargeArc = sweep > 180,
        });
        PathGeometry geometry = new();
        geometry.Figures.Add(figure);
        return geometry;
    }
}
