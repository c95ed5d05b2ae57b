/*
 * Runs a modal invoice editor that hosts a stack of screens inside a ContentDialog, with the form
 * at the bottom and screens such as a customer picker layered above it. ShowAsync refuses a second
 * dialog while one is showing, builds the view model, shows the dialog and, after it closes, shows
 * a toast and returns the saved invoice. A close request is let through only after Save or Cancel.
 * Any other close request is cancelled and handled as Escape: it dismisses the prompt, pops a
 * screen, or cancels, in that order. A text prompt overlay is exposed as a task that completes on
 * Enter, a button, Ctrl+S, Escape or dialog close.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bills.App.Services;
using Bills.App.ViewModels.Invoices;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Windows.UI.Core;

namespace Bills.App.Views.Invoices;

public sealed partial class InvoiceEditorDialog : ContentDialog, IComponentConnector
{
	/// <summary>
	/// Static, so it is shared by every instance; while it is set ShowAsync returns null at once,
	/// and the finally block clears it.
	/// </summary>
	static bool _isOpen;

	internal InvoiceEditorViewModel ViewModel { get; }

	readonly List<FrameworkElement> _screens = new();
	/// <summary>
	/// Set only by Save and Cancel just before Hide, so OnClosing lets that close through.
	/// </summary>
	bool _allowClose;
	bool _opened;
	/// <summary>
	/// The pending prompt; at most one exists, and it is resolved with null when replaced or when
	/// the dialog closes.
	/// </summary>
	TaskCompletionSource<string?>? _prompt;
	/// <summary>
	/// Read by ShowAsync after the dialog closes; null means nothing was saved.
	/// </summary>
	Invoice? _result;

	InvoiceEditorDialog(InvoiceEditorViewModel viewModel)
	{
		ViewModel = viewModel;

		InitializeComponent();

		Resources["ContentDialogMaxWidth"] = (double) 820;
		Resources["ContentDialogMaxHeight"] = (double) 1400;
		Resources["ContentDialogMinWidth"] = (double) 320;

		Opened += OnOpened;
		Closing += OnClosing;
		Closed += OnClosed;

		Root.KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;
		// Ctrl+S commits the top screen, or accepts the prompt when it is visible.
		ShortcutService.Add(Root, Windows.System.VirtualKey.S, Windows.System.VirtualKeyModifiers.Control, OnCommitShortcut, true);

		// The form is always _screens[0]; Pop never removes the last screen, so it stays at the
		// bottom.
		Push(new InvoiceEditorForm(this));
	}

	public static bool IsOpen => _isOpen;

	public static async Task<Invoice?> ShowAsync(string? editingGuid = null, string? prefillCustomerGuid = null)
	{
		if (_isOpen)
			return null;

		_isOpen = true;

		try
		{
			InvoiceEditorViewModel viewModel;
			try
			{
				// Loading can throw; the failure is logged and toasted, and no dialog is shown.
				viewModel = new InvoiceEditorViewModel(editingGuid, prefillCustomerGuid);
			}
			catch (Exception ex)
			{
				AppLog.Error("Invoice editor failed to load", ex);
				ToastService.Error("Something went wrong", "Sorry. Something went wrong. Please try again");
				return null;
			}

			var dialog = new InvoiceEditorDialog(viewModel);
			await DialogService.ShowAsync(dialog);

			var invoice = dialog._result;
			if (invoice == null)
				return null;

			var number = InvoiceService.DisplayNumber(invoice);
			if (viewModel.IsEditing)
				ToastService.Success("Invoice updated", number + " was updated successfully");
			else
			{
				ToastService.Success("Invoice created", number + " is ready");
				// Only a newly created invoice is opened after the dialog closes.
				NavigationService.OpenInvoice(invoice.Guid);
			}

			return invoice;
		}
		finally
		{
			_isOpen = false;
		}
	}

	internal FrameworkElement? TopScreen => _screens.Count > 0 ? _screens[^1] : null;

	internal void Push(FrameworkElement screen)
	{
		var previous = TopScreen;
		if (previous != null)
			previous.Visibility = Visibility.Collapsed;

		_screens.Add(screen);
		ScreenHost.Children.Add(screen);
		Activate(screen);
	}

	internal void Pop()
	{
		if (_screens.Count <= 1)
			return;

		var top = _screens[^1];
		_screens.RemoveAt(_screens.Count - 1);
		ScreenHost.Children.Remove(top);

		var previous = _screens[^1];
		previous.Visibility = Visibility.Visible;
		Activate(previous);
	}

	internal void PopTo(FrameworkElement screen)
	{
		while (_screens.Count > 1 && TopScreen != screen)
			Pop();
	}

	void Activate(FrameworkElement screen)
	{
		if (screen is IEditorScreen editorScreen)
		{
			// Deferred to the dispatcher, and skipped if another screen has become top before it
			// runs.
			DispatcherQueue.TryEnqueue(() =>
			{
				if (TopScreen == screen)
					editorScreen.OnActivated();
			});
		}
	}

	internal void Save()
	{
		var result = ViewModel.Save();
		// On failure the dialog stays open: it returns to the form, shows the validation there and
		// toasts it.
		if (!result.Ok || result.Value == null)
		{
			var title = result.ErrorTitle ?? "Check this invoice";
			var detail = result.Error ?? "";
			if (TopScreen is not InvoiceEditorForm)
				PopTo(_screens[0]);
			if (_screens[0] is InvoiceEditorForm form)
				form.ShowValidation(title, detail);
			ToastService.Validation(title, detail);
			return;
		}

		_result = result.Value;
		_allowClose = true;
		Hide();
	}

	internal void Cancel()
	{
		_allowClose = true;
		Hide();
	}

	void OnCommitShortcut()
	{
		if (PromptLayer.Visibility == Visibility.Visible)
		{
			ClosePrompt(PromptBox.Text);
			return;
		}

		if (TopScreen is IEditorScreen editorScreen)
			editorScreen.OnCommit();
	}

	void OnOpened(ContentDialog sender, ContentDialogOpenedEventArgs args)
	{
		_opened = true;
		FitToWindow();

		if (XamlRoot != null)
			XamlRoot.Changed += OnXamlRootChanged;

		if (!ViewModel.IsEditing && ViewModel.CustomerGuid == null)
		{
			// For a new invoice without a customer, the picker is pushed after 0.35 s, unless the
			// dialog has closed or is closing, a customer was set, or another screen was pushed.
			var timer = DispatcherQueue.CreateTimer();
			timer.Interval = TimeSpan.FromSeconds(0.35);
			timer.IsRepeating = false;
			timer.Tick += (_, _) =>
			{
				timer.Stop();

				if (!_opened || _allowClose)
					return;

				if (ViewModel.CustomerGuid == null && _screens.Count == 1)
					Push(new InvoiceCustomerPickerView(this));
			};
			timer.Start();
		}
	}

	void OnXamlRootChanged(XamlRoot sender, XamlRootChangedEventArgs args)
	{
		FitToWindow();
	}

	void FitToWindow()
	{
		if (XamlRoot == null)
			return;

		var size = XamlRoot.Size;
		if (size.Width <= 0 || size.Height <= 0)
			return;

		// Example: a 800×900 window gives width min(600, 736) = 600 and height min(780, 780) =
		// 780; small windows are held at 300 by 320.
		Root.Width = Math.Max(300, Math.Min(600, size.Width - 64));
		Root.Height = Math.Max(320, Math.Min(780, size.Height - 120));
	}

	void OnClosing(ContentDialog sender, ContentDialogClosingEventArgs args)
	{
		if (_allowClose)
			return;

		// Blocks the close and queues HandleEscape to run after this event.
		args.Cancel = true;
		DispatcherQueue.TryEnqueue(HandleEscape);
	}

	void OnClosed(ContentDialog sender, ContentDialogClosedEventArgs args)
	{
		_opened = false;

		if (XamlRoot != null)
			XamlRoot.Changed -= OnXamlRootChanged;

		// Resolves a pending prompt with null so its awaiting caller does not wait forever.
		_prompt?.TrySetResult(null);
	}

	void HandleEscape()
	{
		if (PromptLayer.Visibility == Visibility.Visible)
		{
			ClosePrompt(null);
			return;
		}

		if (_screens.Count > 1)
		{
			Pop();
			return;
		}

		Cancel();
	}

	internal Task<string?> PromptAsync(string title, string message, string placeholder, string initial, string primaryText)
	{
		// Any earlier prompt is resolved as cancelled before it is replaced.
		_prompt?.TrySetResult(null);

		var tcs = new TaskCompletionSource<string?>();
		_prompt = tcs;

		PromptTitle.Text = title;
		PromptMessage.Text = message ?? "";
		PromptMessage.Visibility = string.IsNullOrEmpty(message) ? Visibility.Collapsed : Visibility.Visible;
		PromptBox.PlaceholderText = placeholder ?? "";
		PromptBox.Text = initial ?? "";
		PromptPrimaryButton.Content = primaryText;

		PromptLayer.Visibility = Visibility.Visible;

		// Queued so that focus and selection happen after the layer is shown; the initial text is
		// selected and typing replaces it.
		DispatcherQueue.TryEnqueue(() =>
		{
			PromptBox.Focus(FocusState.Programmatic);
			PromptBox.SelectAll();
		});

		return tcs.Task;
	}

	void ClosePrompt(string? value)
	{
		PromptLayer.Visibility = Visibility.Collapsed;

		var tcs = _prompt;
		// Cleared before completion, so a continuation that opens a new prompt is not overwritten.
		_prompt = null;
		tcs?.TrySetResult(value);
	}

	void OnPromptKeyDown(object sender, Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
	{
		if (e.Key == Windows.System.VirtualKey.Enter)
		{
			e.Handled = true;
			ClosePrompt(PromptBox.Text);
		}
	}

	void OnPromptCancelClick(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) => ClosePrompt(null);

	void OnPromptPrimaryClick(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) => ClosePrompt(PromptBox.Text);
}
