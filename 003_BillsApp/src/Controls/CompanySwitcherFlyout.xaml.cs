/*
 * Lists the stored companies as one button each and switches the active company when a row is
 * tapped. ShowAt wraps a new instance in a Flyout and keeps it in _host, so both click handlers
 * can close it. Rows are rebuilt on every Loaded event from CompanyManager's list and active Guid.
 * Pick and OnNewCompanyClick hide the flyout, then queue their work on WindowService's dispatcher
 * queue before raising CompanyPicked or NewCompanyRequested.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Bills.App.DesignSystem;
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.Controls;

/// <summary>
/// Slice 13 — Flyout that lists every stored company with an active checkmark; tapping
/// a row switches the active company and notifies the caller. "New Company" navigates
/// to the editor create flow.
/// </summary>
public sealed partial class CompanySwitcherFlyout : UserControl
{
    /// <summary>Raised after a successful switch with the newly active company.</summary>
    public event EventHandler<Company>? CompanyPicked;

    /// <summary>Raised when the user requests a new company (editor navigated to create).</summary>
    public event EventHandler? NewCompanyRequested;

    /// <summary>
    /// Set only by ShowAt; an instance made through the constructor alone has no host, so the Hide
    /// calls are skipped.
    /// </summary>
    private Flyout? _host;

    public CompanySwitcherFlyout()
    {
        InitializeComponent();
        // Build runs on each Loaded, not just once, so rows reflect the companies at the time the
        // control is loaded again.
        Loaded += (_, _) => Build();
    }

    /// <summary>Opens the switcher anchored at <paramref name="anchor"/>.</summary>
    public static CompanySwitcherFlyout ShowAt(FrameworkElement anchor)
    {
        var flyout = new CompanySwitcherFlyout();
        var host = new Flyout { Content = flyout, Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft };
        flyout._host = host;
        host.ShowAt(anchor);
        return flyout;
    }

    private void Build()
    {
        // Cleared first so that a repeated Loaded does not append a second copy of every row.
        CompaniesPanel.Children.Clear();
        List<Company> companies;
        string activeGuid;
        try
        {
            companies = CompanyManager.All(false);
            activeGuid = CompanyManager.ActiveCompany.Guid;
        }
        catch (Exception ex)
        {
            // On failure the panel stays empty after the clear above, and only the New Company
            // button remains.
            AppLog.Error("CompanySwitcher: loading companies failed", ex);
            return;
        }

        var plainStyle = Ds.Style("DsPlainButtonStyle");
        foreach (var c in companies)
        {
            // The row matching the active Guid gets the column-2 icon, the secondary fill
            // background and the ", active" accessible-name suffix, so a blank-named active
            // company is announced as "Untitled, active".
            bool active = c.Guid == activeGuid;

            var row = new Grid { ColumnSpacing = 12 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The star column between two Auto columns gives the name the leftover width, so a
            // long name trims with an ellipsis and does not push the icon out.
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var avatar = new Avatar { Size = 24 };
            avatar.SetCompany(c);
            row.Children.Add(avatar);

            var name = new TextBlock
            {
                Text = string.IsNullOrWhiteSpace(c.Name) ? "Untitled" : c.Name,
                Style = Ds.Style("BodyTextBlockStyle"),
                TextWrapping = TextWrapping.NoWrap,
                Foreground = Ds.Brush("TextFillColorPrimaryBrush", this),
                TextTrimming = TextTrimming.CharacterEllipsis,
                VerticalAlignment = VerticalAlignment.Center,
            };
            Grid.SetColumn(name, 1);
            row.Children.Add(name);

            if (active)
            {
                var check = new FontIcon
                {
                    Glyph = "\uE73E",
                    FontSize = 16,
                    Foreground = Ds.Brush("AccentTextFillColorPrimaryBrush", this),
                    VerticalAlignment = VerticalAlignment.Center,
                };
                Grid.SetColumn(check, 2);
                row.Children.Add(check);
            }

            var btn = new Button
            {
                Content = row,
                Padding = new Thickness(8),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Background = active ? Ds.Brush("SubtleFillColorSecondaryBrush", this) : new SolidColorBrush(Microsoft.UI.Colors.Transparent),
            };
            // The style is applied only when the lookup returns one; otherwise the button keeps
            // the default style with the background set above.
            if (plainStyle is not null) btn.Style = plainStyle;
            AutomationProperties.SetName(btn, active ? name.Text + ", active" : name.Text);

            var picked = c;
            btn.Click += (_, _) => Pick(picked);
            CompaniesPanel.Children.Add(btn);
        }
    }

    private void Pick(Company company)
    {
        _host?.Hide();

        // The switch runs in a later dispatcher turn, after Hide has been called; if
        // DispatcherQueue is null nothing is queued, so neither the switch nor the event happens.
        WindowService.DispatcherQueue?.TryEnqueue(() =>
        {
            try
            {
                // Picking the company that is already active skips SwitchTo but still raises
                // CompanyPicked.
                if (company.Guid != CompanyManager.ActiveCompany.Guid)
                    CompanyManager.SwitchTo(company.Guid);

                // Raised only after SwitchTo returns, so a failed switch never raises it; an
                // exception from a handler is caught below and reported as a failed switch.
                CompanyPicked?.Invoke(this, company);
            }
            catch (Exception ex)
            {
                AppLog.Error("Switching company failed", ex);
                ToastService.Error("Could not switch company", ex.Message);
            }
        });
    }

    private void OnNewCompanyClick(object sender, RoutedEventArgs e)
    {
        _host?.Hide();

        WindowService.DispatcherQueue?.TryEnqueue(() =>
        {
            NavigationService.OpenCompanyEditor.Invoke(null);
            NewCompanyRequested?.Invoke(this, EventArgs.Empty);
        });
    }
}
