/*
 * Builds three parts of the invoice editor: a status picker screen, a tax rate picker screen, and
 * a compact quantity stepper for item rows. Both pickers implement IEditorScreen and are hosted by
 * an InvoiceEditorDialog. Each picker rebuilds its rows of plain buttons when it is constructed
 * and again every time it is activated, then pops the host when a row is chosen. The status picker
 * writes the choice straight into the host's view model, while the tax picker hands the chosen
 * rate to a callback. The stepper subscribes to its row's CountChanged event only while it is
 * loaded, and redraws its count whenever that event fires.
 */
using System;
using System.Linq;
using Bills.App.DesignSystem;
using Bills.App.Services;
using Bills.App.ViewModels.Invoices;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Bills.App.Views.Invoices
{
    /// <summary>
    /// The invoice status picker: one row per invoice state, the current one checked.
    /// Picking a row sets the editor's status and pops the screen.
    /// </summary>
    public sealed partial class InvoiceStatusPickerView : UserControl, IEditorScreen
    {
        private readonly InvoiceEditorDialog _host;
        private readonly InvoiceEditorViewModel _viewModel;

        internal InvoiceStatusPickerView(InvoiceEditorDialog host)
        {
            _host = host;
            // The view model is read from the host once here, so every later status read and write
            // goes to this same instance.
            _viewModel = host.ViewModel;
            InitializeComponent();
            Build();
        }

        /// <summary>
        /// Rebuilding on each activation moves the check mark to whatever the status is now, before
        /// focus goes to the first row.
        /// </summary>
        public void OnActivated() { Build(); FirstControl()?.Focus(FocusState.Programmatic); }

        public void OnCommit() => _host.Pop();

        private void OnBackClick(object sender, RoutedEventArgs e) => _host.Pop();

        /// <summary>
        /// Returns null when the panel has no children, and the null-conditional call in
        /// OnActivated then skips focusing.
        /// </summary>
        private Control? FirstControl()
            => Enumerable.FirstOrDefault(RowsPanel.Children) as Control;

        /// <summary>
        /// Any state without its own arm falls through to the default glyph, including values added
        /// to the enum later.
        /// </summary>
        internal static string Glyph(InvoiceState state) => state switch
        {
            InvoiceState.Paid => "\uE930",
            InvoiceState.Unpaid => "\uE823",
            InvoiceState.Overdue => "\uE7BA",
            InvoiceState.Refunded => "\uE7A7",
            _ => "\uE711" // cancel
        };

        private void Build()
        {
            RowsPanel.Children.Clear();
            // Enum.GetValues lists every declared state in declaration order, so a new state gets
            // a row automatically as long as Label and StatusForeground can handle it.
            foreach (InvoiceState state in Enum.GetValues<InvoiceState>())
            {
                Brush brush = Ds.StatusForeground(state, this);
                // The three columns hold the icon, the stretching label and the check mark. The
                // Auto-width third column takes no space on rows that are not selected.
                Grid row = new() { ColumnSpacing = 12 };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.Children.Add(new FontIcon { Glyph = Glyph(state), FontSize = 16, Foreground = brush, VerticalAlignment = VerticalAlignment.Center });
                TextBlock label = new() { Text = state.Label(), Style = Ds.Style("BodyStrongTextBlockStyle"), Foreground = brush, VerticalAlignment = VerticalAlignment.Center };
                Grid.SetColumn(label, 1);
                row.Children.Add(label);
                // Only the row whose state equals the view model's current Status gets a check
                // icon, so at most one row is marked.
                bool selected = state == _viewModel.Status;
                if (selected)
                {
                    FontIcon check = new() { Glyph = "\uE73E", FontSize = 16, Foreground = Ds.Brush("AccentTextFillColorPrimaryBrush", this), VerticalAlignment = VerticalAlignment.Center };
                    Grid.SetColumn(check, 2);
                    row.Children.Add(check);
                }
                Button button = new()
                {
                    Content = row,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Padding = new Thickness(12),
                    Style = Ds.Style("DsPlainButtonStyle")
                };
                // The check icon has no accessible name, so the selected state is added to the
                // button's name for screen readers.
                AutomationProperties.SetName(button, selected ? state.Label() + ", selected" : state.Label());
                InvoiceState picked = state;
                // The status is assigned before Pop, so the screen underneath already sees the new
                // value when it is reactivated.
                button.Click += (_, _) => { _viewModel.Status = picked; _host.Pop(); };
                RowsPanel.Children.Add(button);
            }
        }
    }

    /// <summary>
    /// The tax rate picker: lists the stored rates with the current one checked.
    /// Picking a rate pops the screen and hands the rate back; "+ New tax rate"
    /// prompts for a rate, stores it and rebuilds the list.
    /// </summary>
    public sealed partial class InvoiceTaxPickerView : UserControl, IEditorScreen
    {
        private readonly InvoiceEditorDialog _host;
        /// <summary>
        /// A null current rate leaves every row unchecked.
        /// </summary>
        private readonly decimal? _current;
        /// <summary>
        /// This callback is invoked only after the picker has been popped, and it receives the
        /// chosen rate.
        /// </summary>
        private readonly Action<decimal> _onPick;

        internal InvoiceTaxPickerView(InvoiceEditorDialog host, decimal? current, Action<decimal> onPick)
        {
            _host = host;
            _current = current;
            _onPick = onPick;
            InitializeComponent();
            Build();
        }

        public void OnActivated() { Build(); FirstControl()?.Focus(FocusState.Programmatic); }

        public void OnCommit() => _host.Pop();

        private void OnBackClick(object sender, RoutedEventArgs e) => _host.Pop();

        private Control? FirstControl()
            => Enumerable.FirstOrDefault(RowsPanel.Children) as Control;

        private void Build()
        {
            RowsPanel.Children.Clear();
            // A load error leaves the list empty.
            System.Collections.Generic.List<decimal> rates;
            // The rates are loaded fresh on every build, so rates added through OnAddClick appear
            // on the next Build call.
            try { rates = TaxService.Rates(); }
            catch (Exception ex) { AppLog.Error("Tax rates load failed", ex); rates = []; }
            foreach (decimal rate in rates)
            {
                Grid row = new();
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                TextBlock label = new()
                {
                    Text = TaxService.FormatRate(rate),
                    Style = Ds.Style("DsAmountTextStyle"),
                    VerticalAlignment = VerticalAlignment.Center
                };
                row.Children.Add(label);
                // Rates are compared within a tolerance rather than exactly. For example, a
                // current rate of 0.075 and a stored rate of 0.07505 differ by 0.00005, which is
                // below 0.0001, so that row gets the check mark.
                bool selected = _current is { } c && Math.Abs(c - rate) < 0.0001m;
                if (selected)
                {
                    FontIcon check = new() { Glyph = "\uE73E", FontSize = 16, Foreground = Ds.Brush("AccentTextFillColorPrimaryBrush", this), VerticalAlignment = VerticalAlignment.Center };
                    Grid.SetColumn(check, 1);
                    row.Children.Add(check);
                }
                Button button = new()
                {
                    Content = row,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Padding = new Thickness(12),
                    Style = Ds.Style("DsPlainButtonStyle")
                };
                AutomationProperties.SetName(button, selected ? TaxService.FormatRate(rate) + ", selected" : TaxService.FormatRate(rate));
                decimal picked = rate;
                // Pop runs first, so the callback runs with this picker already removed from the
                // host's stack.
                button.Click += (_, _) => { _host.Pop(); _onPick(picked); };
                RowsPanel.Children.Add(button);
            }
        }

        /// <summary>
        /// As an async void event handler, this method handles a failure from TaxService.Add itself
        /// by logging it and showing a toast, so the exception does not escape.
        /// </summary>
        private async void OnAddClick(object sender, RoutedEventArgs e)
        {
            string? raw = await _host.PromptAsync("New Tax Rate", "Please enter a new tax rate ranging from 0% to 100%.", "0-100", "", "Add Rate");
            // Null means the prompt was dismissed. An empty string is not null, so it is passed on
            // to TaxService.Add.
            if (raw is null) { return; }
            ServiceResult<Tax> added;
            try
            {
                added = TaxService.Add(raw, true);
            }
            catch (Exception ex)
            {
                AppLog.Error("Add tax rate failed", ex);
                ToastService.Error("Something went wrong", "Sorry. Something went wrong. Please try again");
                return;
            }
            // A result that reports Ok but has no Value is also treated as a failure, and the
            // service's Error text is shown.
            if (!added.Ok || added.Value is null) { ToastService.Error("Something went wrong", added.Error); return; }
            ToastService.Success("Tax rate added", TaxService.FormatRate(added.Value.Rate));
            // The list is rebuilt so the new rate appears. _current is unchanged, so the check
            // mark stays where it was.
            Build();
        }
    }

    /// <summary>
    /// A compact "- 0 +" count stepper for an item row. The buttons call the row's
    /// <see cref="ItemPickRow.Decrement"/> and <see cref="ItemPickRow.Increment"/>, and the
    /// shown count follows the row's <see cref="ItemPickRow.Count"/>. Bind <see cref="Row"/>.
    /// </summary>
    public sealed class ItemQuantityStepper : UserControl
    {
        /// <summary>
        /// The property is typed as object, and its change callback attaches the stepper only when
        /// the new value is an ItemPickRow. Any other value detaches it.
        /// </summary>
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.Register(nameof(Row), typeof(object), typeof(ItemQuantityStepper),
                new PropertyMetadata(null, OnRowChanged));

        /// <summary>The <see cref="ItemPickRow"/> this stepper edits.</summary>
        public object? Row { get => GetValue(RowProperty); set => SetValue(RowProperty, value); }

        private readonly Button _minus;
        private readonly Button _plus;
        private readonly TextBlock _count;
        /// <summary>
        /// The row whose CountChanged event this control is currently subscribed to. It is cleared
        /// on Unloaded even though Row still holds its value.
        /// </summary>
        private ItemPickRow? _row;

        public ItemQuantityStepper()
        {
            // The control itself is kept out of the tab order so keyboard focus lands directly on
            // the two buttons.
            IsTabStop = false;
            _minus = CreateButton("\uE738", "Decrease quantity");
            _plus = CreateButton("\uE710", "Increase quantity");
            _count = new TextBlock { MinWidth = 28, Style = Ds.Style("DsAmountTextStyle"), TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            // The number is hidden from the automation tree, and the named buttons carry the
            // accessible meaning instead.
            AutomationProperties.SetAccessibilityView(_count, Microsoft.UI.Xaml.Automation.Peers.AccessibilityView.Raw);
            _minus.Click += (_, _) => _row?.Decrement();
            _plus.Click += (_, _) => _row?.Increment();

            StackPanel stepper = new() { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
            stepper.Children.Add(_minus);
            stepper.Children.Add(_count);
            stepper.Children.Add(_plus);
            Content = stepper;

            // Detaching on Unloaded removes the event handler, so the row no longer references
            // this control. Loaded then re-attaches whatever Row holds at that point.
            Unloaded += (_, _) => Attach(null);
            Loaded += (_, _) => Attach(Row as ItemPickRow);
            ActualThemeChanged += (_, _) => Apply();
            Apply();
        }

        private static void OnRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((ItemQuantityStepper)d).Attach(e.NewValue as ItemPickRow);

        /// <summary>
        /// Attaching the same row again only refreshes the display. A different row moves the
        /// CountChanged handler from the old row to the new one, and null leaves the stepper
        /// unsubscribed.
        /// </summary>
        private void Attach(ItemPickRow? row)
        {
            if (ReferenceEquals(_row, row)) { Apply(); return; }
            if (_row is not null) { _row.CountChanged -= OnCountChanged; }
            _row = row;
            if (_row is not null) { _row.CountChanged += OnCountChanged; }
            Apply();
        }

        private void OnCountChanged(object? sender, EventArgs e) => Apply();

        private void Apply()
        {
            // With no attached row the stepper shows 0, uses the secondary text colour and
            // disables the minus button.
            int count = _row?.Count ?? 0;
            _count.Text = count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            _count.Foreground = Ds.Brush(count > 0 ? "TextFillColorPrimaryBrush" : "TextFillColorSecondaryBrush", this);
            // Only the minus button depends on the count. The plus button is always enabled, so
            // any upper limit is left to ItemPickRow.Increment.
            _minus.IsEnabled = count > 0;
        }

        /// <summary>
        /// The same name is used for both the accessible name and the tooltip, so what a screen
        /// reader announces matches what a mouse user sees.
        /// </summary>
        private static Button CreateButton(string glyph, string name)
        {
            Button button = new()
            {
                Content = new FontIcon { Glyph = glyph, FontSize = 16 },
                Width = 32,
                Height = 32,
                Padding = new Thickness(0),
                Style = Ds.Style("DsRoundIconButtonStyle")
            };
            AutomationProperties.SetName(button, name);
            ToolTipService.SetToolTip(button, name);
            return button;
        }
    }
}
