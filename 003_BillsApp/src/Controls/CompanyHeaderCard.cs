/*
 * Shows a company as a clickable card. An explicit Company wins; otherwise the active company is
 * read. Apply rewrites every text, brush, visibility and accessibility name from that company and
 * the current flags. It runs when Company, IsInline or ShowDemoBadge changes, on Loaded, on a
 * theme change and on Refresh, so it must give the same result when repeated. A click raises Click
 * first, then opens the switcher flyout if OpensSwitcher is set.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Windows.UI.Text;
using Bills.App.DesignSystem;
using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.Controls;

/// <summary>
/// The company shown as a card: its avatar, its name and, in the supporting line, the
/// tax id label and VAT number, plus a demo badge when the data store is in demo mode.
/// Inline (<see cref="IsInline"/>) the supporting line reads "Switch company" in the
/// accent colour. Clicking raises <see cref="Click"/> and, unless turned off, opens the
/// company switcher.
/// </summary>
public sealed partial class CompanyHeaderCard : UserControl
{
    /// <summary>
    /// Typed as object, but the Company getter casts with "as", so a non-Company value reads as
    /// null and the active company is shown instead.
    /// </summary>
    public static readonly DependencyProperty CompanyProperty = DependencyProperty.Register(
        nameof(Company), typeof(object), typeof(CompanyHeaderCard), new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty IsInlineProperty = DependencyProperty.Register(
        nameof(IsInline), typeof(bool), typeof(CompanyHeaderCard), new PropertyMetadata(false, OnChanged));

    public static readonly DependencyProperty ShowDemoBadgeProperty = DependencyProperty.Register(
        nameof(ShowDemoBadge), typeof(bool), typeof(CompanyHeaderCard), new PropertyMetadata(true, OnChanged));

    /// <summary>
    /// No change callback, since this flag is only read at click time.
    /// </summary>
    public static readonly DependencyProperty OpensSwitcherProperty = DependencyProperty.Register(
        nameof(OpensSwitcher), typeof(bool), typeof(CompanyHeaderCard), new PropertyMetadata(true));

    public event RoutedEventHandler? Click;

    public CompanyHeaderCard()
    {
        InitializeComponent();
        ActualThemeChanged += (_, _) => Apply();
        // Covers a card whose properties never leave their defaults, where OnChanged would never
        // fire.
        Loaded += (_, _) => Apply();
    }

    public Company? Company { get => GetValue(CompanyProperty) as Company; set => SetValue(CompanyProperty, value); }
    public bool IsInline { get => (bool)GetValue(IsInlineProperty); set => SetValue(IsInlineProperty, value); }
    public bool ShowDemoBadge { get => (bool)GetValue(ShowDemoBadgeProperty); set => SetValue(ShowDemoBadgeProperty, value); }
    public bool OpensSwitcher { get => (bool)GetValue(OpensSwitcherProperty); set => SetValue(OpensSwitcherProperty, value); }

    /// <summary>Re-apply the display (after the underlying company changed).</summary>
    public void Refresh() => Apply();

    /// <summary>
    /// Shared by the three display properties; each change redraws the whole card.
    /// </summary>
    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((CompanyHeaderCard)d).Apply();

    /// <summary>
    /// A null Company falls back to the active company.
    /// </summary>
    private Company? Resolve()
    {
        if (Company is Company c)
        {
            return c;
        }
        try
        {
            return CompanyManager.ActiveCompany;
        }
        catch (Exception ex)
        {
            // The failure is logged and swallowed, so the card still renders and shows "No
            // company".
            AppLog.Error("CompanyHeaderCard: ActiveCompany failed", ex);
            return null;
        }
    }

    private void Apply()
    {
        var company = Resolve();
        var name = company?.Name?.Trim() ?? "";
        NameText.Text = name == "" ? "No company" : name;
        CompanyAvatar.SetCompany(company);

        string detail;
        if (IsInline)
        {
            detail = "Switch company";
        }
        else
        {
            var label = company?.TaxIdLabel?.Trim() ?? "";
            var vat = company?.VatNumber?.Trim() ?? "";
            // An empty VAT hides the line even if a label exists; label "VAT" with vat "123" gives
            // "VAT 123", no label gives "123".
            detail = vat == "" ? "" : label == "" ? vat : label + " " + vat;
        }
        DetailText.Text = detail;
        DetailText.Visibility = detail == "" ? Visibility.Collapsed : Visibility.Visible;
        DetailText.Foreground = Ds.Brush(IsInline ? "AccentTextFillColorPrimaryBrush" : "TextFillColorSecondaryBrush", this);
        Chevron.Foreground = Ds.Brush(IsInline ? "AccentTextFillColorPrimaryBrush" : "TextFillColorSecondaryBrush", this);
        CardButton.Padding = new Thickness(8);

        // Needs both the flag and the store's demo mode; either one off hides the badge.
        var demo = ShowDemoBadge && DataStore.Shared.IsDemoMode;
        DemoBadge.Visibility = demo ? Visibility.Visible : Visibility.Collapsed;

        // Screen readers hear the same name as NameText, with ", demo mode" appended when the
        // badge shows.
        AutomationProperties.SetName(CardButton, demo ? NameText.Text + ", demo mode" : NameText.Text);
        AutomationProperties.SetHelpText(CardButton, "Switch company");
    }

    private void OnCardClick(object sender, RoutedEventArgs e)
    {
        Click?.Invoke(this, e);
        if (OpensSwitcher)
        {
            CompanySwitcherFlyout.ShowAt(this);
        }
    }
}
