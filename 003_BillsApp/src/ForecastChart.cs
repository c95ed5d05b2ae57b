/*
 * Draws a forecast of balances as a stepped line across evenly spaced points, with a dashed zero
 * line, plus a dotted overdraft floor and its caption when there is an overdraft. Three value
 * labels and at most three date labels frame the plot. Setting Forecast triggers a redraw, and
 * OnRender paints everything from the current forecast. The lowest point gets a marker and a
 * caption placed to keep clear of the horizontal lines.
 */
using System.Windows;
using System.Windows.Media;
using Bills.Core;

namespace Bills.App;

/// <summary>
/// Balance over the next few pay periods - a stepped line with an overdraft
/// floor and the lowest point marked.
/// </summary>
public sealed class ForecastChart : FrameworkElement
{
    private static readonly Typeface Face = new("Segoe UI");

    public Forecast? Forecast { get => _forecast; set { _forecast = value; InvalidateVisual(); } }

    private Forecast? _forecast;

    protected override void OnRender(DrawingContext dc)
    {
        double w = ActualWidth, h = ActualHeight;
        // Margins in device-independent pixels: the wide left margin holds the value labels and
        // the bottom one the dates.
        const double left = 70, top = 16, bottom = 28, right = 16;
        Brush text = Ui.Text, grid = Ui.Neutral;

        dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, w, h));
        // With no points, or less than 80 by 60 of space, only a placeholder is drawn, so the code
        // below can count on at least one point and room to plot.
        if (Forecast is null or { Points.Count: 0 } || w < 80 || h < 60)
        {
            dc.DrawText(new FormattedText("No forecast yet", System.Globalization.CultureInfo.GetCultureInfo("en-GB"),
                FlowDirection.LeftToRight, Face, 13, grid, VisualTreeHelper.GetDpi(this).PixelsPerDip), new Point(10, 10));
            return;
        }

        double plotW = w - left - right, plotH = h - top - bottom;
        var balances = Forecast.Points.Select(p => p.Balance).ToList();
        // Zero, and the overdraft floor when there is one, always fall inside the range. Example:
        // balances of 200 to 1000 with a 500 overdraft give -500 to 1000, and the 8% pad widens
        // that to -620 to 1120.
        decimal min = Math.Min(balances.Min(), Forecast.Overdraft > 0 ? -Forecast.Overdraft : 0m);
        decimal max = Math.Max(balances.Max(), 0m);
        // A flat forecast would make max - min zero, and Y would then divide by zero, so the range
        // is opened by 100.
        if (min == max) max = min + 100;
        var pad = (max - min) * 0.08m;
        min -= pad; max += pad;

        // Points are spaced by index, not by date; a single point sits in the middle.
        double X(int i) => left + (Forecast.Points.Count == 1 ? plotW / 2 : plotW * i / (Forecast.Points.Count - 1));
        // Higher balances sit nearer the top: max maps to top and min to top + plotH.
        double Y(decimal v) => top + plotH * (double)((max - v) / (max - min));

        // axis labels: top, middle and bottom of the range
        foreach (var v in new[] { max, (max + min) / 2, min })
        {
            var ft = new FormattedText(Money.Format(decimal.Round(v)), System.Globalization.CultureInfo.GetCultureInfo("en-GB"),
                FlowDirection.LeftToRight, Face, 11, grid, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            dc.DrawText(ft, new Point(left - ft.Width - 6, Y(v) - ft.Height / 2));
        }
        double zeroY = Y(0);
        var lines = new Pen(grid, 1) { DashStyle = DashStyles.Dash };
        dc.DrawLine(lines, new Point(left, zeroY), new Point(left + plotW, zeroY));
        if (Forecast.Overdraft > 0)
        {
            var floor = new Pen(Ui.Critical, 1) { DashStyle = DashStyles.Dot };
            dc.DrawLine(floor, new Point(left, Y(-Forecast.Overdraft)), new Point(left + plotW, Y(-Forecast.Overdraft)));
            var ft = new FormattedText("overdraft limit", System.Globalization.CultureInfo.GetCultureInfo("en-GB"), FlowDirection.LeftToRight, Face, 11, Ui.Critical, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            dc.DrawText(ft, new Point(left + 4, Y(-Forecast.Overdraft) - ft.Height - 2));
        }

        // x axis: first, middle and last dates only
        foreach (int i in new[] { 0, Forecast.Points.Count / 2, Forecast.Points.Count - 1 }.Distinct())
        {
            var ft = new FormattedText(Forecast.Points[i].Date.ToString("dd/MM", System.Globalization.CultureInfo.InvariantCulture),
                System.Globalization.CultureInfo.GetCultureInfo("en-GB"), FlowDirection.LeftToRight, Face, 11, grid, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            dc.DrawText(ft, new Point(Math.Clamp(X(i) - ft.Width / 2, left, Math.Max(left, w - ft.Width)), top + plotH + 6));
        }

        // stepped balance line - holds flat until the next point
        var colour = Forecast.Status == ForecastStatus.Ok ? Ui.Accent : Forecast.Status == ForecastStatus.BelowZero ? Ui.Caution : Ui.Critical;
        var geo = new StreamGeometry();
        using (var ctx = geo.Open())
        {
            // Each step runs flat at the previous balance to the next x, then straight up or down
            // to the new balance.
            ctx.BeginFigure(new Point(X(0), Y(Forecast.Points[0].Balance)), false, false);
            for (int i = 1; i < Forecast.Points.Count; i++)
            {
                ctx.LineTo(new Point(X(i), Y(Forecast.Points[i - 1].Balance)), true, false);
                ctx.LineTo(new Point(X(i), Y(Forecast.Points[i].Balance)), true, false);
            }
        }
        geo.Freeze();
        dc.DrawGeometry(null, new Pen(colour, 2), geo);

        // lowest point, marked and labelled
        int lowIdx = Forecast.Points.ToList().FindIndex(p => p.Date == Forecast.Lowest.Date);
        var low = new Point(X(lowIdx), Y(Forecast.Lowest.Balance));
        dc.DrawEllipse(colour, new Pen(text, 1), low, 5, 5);
        var label = new FormattedText($"Lowest {Money.Format(Forecast.Lowest.Balance)} on {Forecast.Lowest.Date:dd/MM}",
            System.Globalization.CultureInfo.GetCultureInfo("en-GB"), FlowDirection.LeftToRight, Face, 12, text, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        double labelX = Math.Clamp(low.X - label.Width / 2, left, Math.Max(left, w - label.Width - 2));
        // bands the label must keep clear of: the zero line, the overdraft line
        // and, where the label would reach it, the overdraft caption
        var bands = new List<(double Top, double Bottom)> { (zeroY - 1, zeroY + 1) };
        if (Forecast.Overdraft > 0)
        {
            double ovY = Y(-Forecast.Overdraft);
            bands.Add((ovY - 1, ovY + 1));
            var ovText = new FormattedText("overdraft limit", System.Globalization.CultureInfo.GetCultureInfo("en-GB"), FlowDirection.LeftToRight, Face, 11, Ui.Critical, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            // The caption is drawn from left + 4, so it only matters when the label starts before
            // the caption ends.
            if (labelX < left + ovText.Width + 4) bands.Add((ovY - ovText.Height - 2, ovY - 1)); // the caption
        }
        // try just below the point, then below each band further down, then
        // above the point; use the first that stays on the plot and clear of
        // every band
        var ys = new List<double> { low.Y + 10 };
        ys.AddRange(bands.Select(b => b.Bottom + 3).Where(by => by > low.Y + 10).OrderBy(by => by));
        ys.Add(low.Y - 10 - label.Height);
        // A candidate fits if it lies inside the plot and every band is wholly above or below the
        // label box. If none fits, the label goes above the point when below would run off the
        // bottom, and just below it otherwise.
        double ly = ys.FirstOrDefault(y => y >= top && y + label.Height <= top + plotH && bands.All(b => b.Bottom < y || b.Top > y + label.Height),
            low.Y + 10 + label.Height > top + plotH ? low.Y - 10 - label.Height : low.Y + 10);
        dc.DrawText(label, new Point(labelX, ly));
    }
}
