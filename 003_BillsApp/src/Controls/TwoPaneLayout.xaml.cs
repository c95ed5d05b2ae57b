using System;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace Bills.App.Controls;

/// <summary>
/// Responsive pane byta i samą stronę.
///
/// <list type="bullet">
///   <item><description>Szeroko: lista (<see cref="ListPaneWidth"/>) + szczelina fill + detail — klasyczny
///     widok dwukolumnowy.</description></item>
///   <item><description>Wąsko (poniżej <see cref="CompactWidth"/>): jeden pane naraz; <see cref="BackRequested"/>
///     pozwala hostowi wrócić do listy.</description></item>
/// </list>
///
/// Stan „która pane widoczna w widoku wąskim" żyje tu jako <see cref="ShowDetail"/> — host może
/// na niego reagować albo tylko przerzucać przyciski (<see cref="CompactChanged"/>).
/// </summary>
public sealed partial class TwoPaneLayout
{
    public static readonly DependencyProperty ListPaneProperty =
        DependencyProperty.Register(
            name: nameof(ListPane),
            propertyType: typeof(object),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata(null, OnListPaneChanged));

    public static readonly DependencyProperty DetailPaneProperty =
        DependencyProperty.Register(
            name: nameof(DetailPane),
            propertyType: typeof(object),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata(null, OnDetailPaneChanged));

    public static readonly DependencyProperty ListPaneWidthProperty =
        DependencyProperty.Register(
            name: nameof(ListPaneWidth),
            propertyType: typeof(double),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata(352.0, OnLayoutChanged));

    public static readonly DependencyProperty CompactWidthProperty =
        DependencyProperty.Register(
            name: nameof(CompactWidth),
            propertyType: typeof(double),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata(900.0, OnLayoutChanged));

    public static readonly DependencyProperty ShowDetailProperty =
        DependencyProperty.Register(
            name: nameof(ShowDetail),
            propertyType: typeof(bool),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata(false, OnLayoutChanged));

    public static readonly DependencyProperty IsCompactProperty =
        DependencyProperty.Register(
            name: nameof(IsCompact),
            propertyType: typeof(bool),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata(false));

    public static readonly DependencyProperty BackTextProperty =
        DependencyProperty.Register(
            name: nameof(BackText),
            propertyType: typeof(string),
            ownerType: typeof(TwoPaneLayout),
            typeMetadata: new PropertyMetadata("Back", OnBackTextChanged));

    public event EventHandler? BackRequested;

    public event EventHandler<bool>? CompactChanged;

    // ---- Publiczne API ---------------------------------------------------------------------

    /// <summary>Wypełnienie lewego pane'u (lista). Dowolny <c>UIElement</c>; <c>null</c> → pusto.</summary>
    public object? ListPane
    {
        get => GetValue(ListPaneProperty);
        set => SetValue(ListPaneProperty, value);
    }

    /// <summary>Wypełnienie prawego pane'u (detail).</summary>
    public object? DetailPane
    {
        get => GetValue(DetailPaneProperty);
        set => SetValue(DetailPaneProperty, value);
    }

    /// <summary>Szerokość lewego pane'u w widoku szerokim (DIP).</summary>
    public double ListPaneWidth
    {
        get => (double)GetValue(ListPaneWidthProperty);
        set => SetValue(ListPaneWidthProperty, value);
    }

    /// <summary>Szerokość host-a, poniżej której przełączamy w widok wąski.</summary>
    public double CompactWidth
    {
        get => (double)GetValue(CompactWidthProperty);
        set => SetValue(CompactWidthProperty, value);
    }

    /// <summary>Czy w widoku wąskim pokazujemy detail (zamiast pane'a listy). Bez efektu w widoku
    /// szerokim — tam obie pane są zawsze widoczne.</summary>
    public bool ShowDetail
    {
        get => (bool)GetValue(ShowDetailProperty);
        set => SetValue(ShowDetailProperty, value);
    }

    /// <summary>Stan tylko-do-odczytu: <c>true</c> w widoku wąskim, <c>false</c> w szerokim.</summary>
    public bool IsCompact
    {
        get => (bool)GetValue(IsCompactProperty);
        private set => SetValue(IsCompactProperty, value);
    }

    /// <summary>Tekst przycisku „Wstecz" w widoku wąskim. Domyślnie <c>"Back"</c>.</summary>
    public string BackText
    {
        get => (string?)GetValue(BackTextProperty) ?? "Back";
        set => SetValue(BackTextProperty, value);
    }

    /// <summary>Wywoływane przez hosta: gdy widok wąski i pokazujemy detail — wraca do listy
    /// (ustawia <see cref="ShowDetail"/> na <c>false</c> i fire'uje <see cref="BackRequested"/>).
    /// Zwraca <c>true</c>, gdy back został skonsumowany przez pane; <c>false</c>, gdy host ma
    /// kontynuować własną nawigację.</summary>
    public bool HandleBack()
    {
        if (IsCompact && ShowDetail)
        {
            GoBackToList();
            return true;
        }
        return false;
    }

    // ---- Implementacja ---------------------------------------------------------------------

    public TwoPaneLayout()
    {
        InitializeComponent();
        SizeChanged += (_, e) => UpdateLayoutMode(e.NewSize.Width);
    }

    private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (TwoPaneLayout)d;
        self.UpdateLayoutMode(self.ActualWidth);
    }

    private void UpdateLayoutMode(double width)
    {
        var compact = width > 0 && width < CompactWidth;
        if (compact != IsCompact)
        {
            IsCompact = compact;
            CompactChanged?.Invoke(this, compact);
        }

        if (!compact)
        {
            // Wide: lista po stałej szerokości, divider jako pionowa linia, detail wypełnia resztę.
            ListColumn.Width = new GridLength(Math.Max(0, ListPaneWidth));
            DividerColumn.Width = new GridLength(1);
            DetailColumn.Width = new GridLength(1, GridUnitType.Star);
            ListHost.Visibility = Visibility.Visible;
            Divider.Visibility = Visibility.Visible;
            DetailHost.Visibility = Visibility.Visible;
            BackButton.Visibility = Visibility.Collapsed;
            return;
        }

        // Narrow: pojedyncza pane, bez dividera.
        DividerColumn.Width = new GridLength(0);
        Divider.Visibility = Visibility.Collapsed;

        if (ShowDetail)
        {
            ListColumn.Width = new GridLength(0);
            DetailColumn.Width = new GridLength(1, GridUnitType.Star);
            ListHost.Visibility = Visibility.Collapsed;
            DetailHost.Visibility = Visibility.Visible;
            BackButton.Visibility = Visibility.Visible;
        }
        else
        {
            ListColumn.Width = new GridLength(1, GridUnitType.Star);
            DetailColumn.Width = new GridLength(0);
            ListHost.Visibility = Visibility.Visible;
            DetailHost.Visibility = Visibility.Collapsed;
            BackButton.Visibility = Visibility.Collapsed;
        }
    }

    private static void OnListPaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((TwoPaneLayout)d).ListPresenter.Content = e.NewValue;
    }

    private static void OnDetailPaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((TwoPaneLayout)d).DetailPresenter.Content = e.NewValue;
    }

    private static void OnBackTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((TwoPaneLayout)d).BackLabel.Text = e.NewValue as string ?? "Back";
    }

    private void GoBackToList()
    {
        ShowDetail = false;
        BackRequested?.Invoke(this, EventArgs.Empty);
    }

    private void OnBackClick(object sender, RoutedEventArgs e) => GoBackToList();
}
