/*
 * Draws a round dot whose size follows Diameter and whose fill is the status brush for the current
 * State. Apply recomputes size and fill whenever either property or the theme changes. The
 * constructor runs it once because default values raise no callback.
 */
using Bills.Core.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Ds = Bills.App.DesignSystem.Ds;

namespace Bills.App.Controls;

/// <summary>Invoice-state dot filled with the Ds status foreground brush.</summary>
public sealed partial class StatusDot : UserControl
{
    /// <summary>
    /// The state is kept as a raw int, with default 1, and is converted through FromRaw on every
    /// read.
    /// </summary>
    public static readonly DependencyProperty StateProperty =
        DependencyProperty.Register(nameof(State), typeof(int), typeof(StatusDot),
            new PropertyMetadata(1, OnChanged));

    public static readonly DependencyProperty DiameterProperty =
        DependencyProperty.Register(nameof(Diameter), typeof(double), typeof(StatusDot),
            new PropertyMetadata(8.0, OnChanged));

    public StatusDot()
    {
        InitializeComponent();
        ActualThemeChanged += (_, _) => Apply();
        Apply();
    }

    /// <summary>Invoice state, stored as its raw int value in <see cref="StateProperty"/>.</summary>
    public InvoiceState State
    {
        get => InvoiceStateExtensions.FromRaw((int)GetValue(StateProperty));
        set => SetValue(StateProperty, (int)value);
    }

    public double Diameter { get => (double)GetValue(DiameterProperty); set => SetValue(DiameterProperty, value); }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((StatusDot)d).Apply();

    private void Apply()
    {
        Dot.Width = Diameter;
        Dot.Height = Diameter;
        // The brush is looked up for this element, which is why the theme handler reruns Apply.
        Dot.Fill = Ds.StatusForeground(State, this);
    }
}
