/*
 * Builds a modal dialog in code that shows the privacy notice: a title, a draft warning, the
 * last-updated line, then each section's heading and wrapped text, and a Close button, all stacked
 * in one vertical panel inside a scroll viewer. The static Show creates the window and shows it
 * modally, attaching an owner only when one is given and already loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Bills.Core;

namespace Bills.App;

/// <summary>
/// Shows the <see cref="PrivacyNotice"/>, section by section, in a scrolling dialog.
/// </summary>
public sealed class PrivacyWindow : Window
{
    public PrivacyWindow()
    {
        Title = "Hoard - Privacy notice";
        Width = 600;
        Height = 640;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;

        var panel = new StackPanel { Margin = new Thickness(24) };
        panel.Children.Add(new TextBlock
        {
            Text = "Privacy notice", FontSize = 22, FontWeight = FontWeights.SemiBold,
        });
        // The draft warning is added only while the notice is not approved.
        if (!PrivacyNotice.Approved)
        {
            panel.Children.Add(new TextBlock
            {
                Text = "Draft: not yet approved. Some details are still to be filled in.",
                FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 8, 0, 0),
                TextWrapping = TextWrapping.Wrap,
            });
        }
        panel.Children.Add(new TextBlock
        {
            Text = $"Last updated {PrivacyNotice.Updated}", Opacity = 0.7, FontSize = 12,
            Margin = new Thickness(0, 4, 0, 8),
        });
        foreach (var section in PrivacyNotice.Sections)
        {
            panel.Children.Add(new TextBlock
            {
                Text = section.Heading, FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 12, 0, 4),
            });
            panel.Children.Add(new TextBlock { Text = section.Text, TextWrapping = TextWrapping.Wrap });
        }
        // IsCancel lets the Escape key close the dialog as well as the click handler below.
        var close = new Button
        {
            Content = "Close", Padding = new Thickness(16, 6, 16, 6),
            HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0),
            IsCancel = true,
        };
        close.Click += (_, _) => Close();
        panel.Children.Add(close);

        // The panel is wrapped so a notice taller than the 640-unit window scrolls; the bar
        // appears only when needed.
        var scroll = new ScrollViewer
        {
            Content = panel,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        };
        Content = scroll;
    }

    public static void Show(Window? owner)
    {
        var window = new PrivacyWindow();
        // A null or not-yet-loaded owner is skipped, and the dialog then opens without one.
        if (owner is not null && owner.IsLoaded)
        {
            window.Owner = owner;
        }
        // ShowDialog blocks the caller until the dialog is closed.
        window.ShowDialog();
    }
}
