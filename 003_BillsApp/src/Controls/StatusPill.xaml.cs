/*
 * Shows an invoice state as a rounded, colored pill. Both dependency properties send their changes
 * to Apply, which also runs on construction and on every theme change. Apply refreshes the label,
 * padding, colors and automation name from the current State and Compact values.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Bills.App.DesignSystem;
using Bills.Core.Models;

namespace Bills.App.Controls;

/// <summary>Invoice status marker.</summary>
public sealed partial class StatusPill : UserControl
{
    /// <summary>
    /// State is stored as an int with a default of 1, so before any value is set the pill shows
    /// whatever state raw value 1 maps to through FromRaw.
    /// </summary>
    public static readonly DependencyProperty StateProperty =
        DependencyProperty.Register(nameof(State), typeof(int), typeof(StatusPill), new PropertyMetadata(1, OnChanged));
    public static readonly DependencyProperty CompactProperty =
        DependencyProperty.Register(nameof(Compact), typeof(bool), typeof(StatusPill), new PropertyMetadata(false, OnChanged));

    public StatusPill()
    {
        InitializeComponent();
        ActualThemeChanged += (_, _) => Apply();
        // A corner radius of half the height keeps both ends fully round at any size; for example,
        // a height of 20 gives a radius of 10.
        PillBorder.SizeChanged += (_, e) => PillBorder.CornerRadius = new CornerRadius(e.NewSize.Height / 2);
        Apply();
    }

    /// <summary>
    /// The setter stores the enum as an int, and the getter widens that int to long before
    /// converting it back.
    /// </summary>
    public InvoiceState State { get => ((long)(int)GetValue(StateProperty)).FromRaw(); set => SetValue(StateProperty, (int)value); }
    public bool Compact { get => (bool)GetValue(CompactProperty); set => SetValue(CompactProperty, value); }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((StatusPill)d).Apply();

    private void Apply()
    {
        var state = State;
        PillText.Text = state.Label();
        PillBorder.Padding = Compact ? new Thickness(6, 0, 6, 1) : new Thickness(8, 2, 8, 2);
        PillText.Foreground = Ds.StatusForeground(state, this);
        PillBorder.Background = Ds.StatusBackground(state, this);
        AutomationProperties.SetName(this, state.Label());
    }
}
