/*
 * Drives a five-panel setup dialog through a single _step field. Show swaps the visible panel and
 * fills it from the session state. From step 3 on, it also saves the step to settings, so a
 * reopened wizard resumes there. Next_Click checks and saves the current panel's answers before
 * moving on; any exception it raises is logged and shown instead of thrown. Step 1 sets the user
 * and reloads, must find the app online, then imports bills from the seed file. Finish marks the
 * wizard complete and returns a true DialogResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Bills.Core;

namespace Bills.App;

/// <summary>
/// The five-step first-run wizard. It runs (gated by Settings.WizardCompleted) until the person finishes it,
/// so every answer is saved as it's given and reopening it shows what's already set.
/// Backing off, or closing the window, never marks it done.
/// </summary>
public partial class WizardWindow : Window
{
    private readonly AppHost _host;
    /// <summary>
    /// The panel currently shown, 1 to 5; Back and Next both branch on it.
    /// </summary>
    private int _step;
    /// <summary>
    /// Rows bound to the due-day grid; they are rebuilt each time step 3 is shown and read back
    /// when it is left.
    /// </summary>
    private List<DueDayRow> _dueRows = new();

    public WizardWindow(AppHost host)
    {
        InitializeComponent();
        _host = host;
        DataFolderText.Text = "Data folder: " + host.DataRoot;
        // Members[1] maps to the second radio button, and anyone else, including no user yet, maps
        // to the first. A non-host PC with no user yet defaults to the second instead.
        UserZalnenex.IsChecked = host.Settings.User != host.Household.Members[1];
        UserRenrabex.IsChecked = host.Settings.User == host.Household.Members[1];
        if (!host.IsHost && host.Settings.User is null)
        {
            UserRenrabex.IsChecked = true;
            UserZalnenex.IsChecked = false;
        }

        // With a user chosen and a saved step of 2 or more, the wizard starts at that step but
        // never below 3, so the import panel is not shown again. For example, saved 2 opens step
        // 3, saved 4 opens step 4, and no user opens step 1.
        _step = host.Settings.User is not null && host.Settings.WizardStep >= 2
            ? Math.Max(3, host.Settings.WizardStep) : 1;
        Show(_step);
    }

    private void Show(int step)
    {
        _step = step;
        Step1.Visibility = step == 1 ? Visibility.Visible : Visibility.Collapsed;
        Step2.Visibility = step == 2 ? Visibility.Visible : Visibility.Collapsed;
        Step3.Visibility = step == 3 ? Visibility.Visible : Visibility.Collapsed;
        Step4.Visibility = step == 4 ? Visibility.Visible : Visibility.Collapsed;
        Step5.Visibility = step == 5 ? Visibility.Visible : Visibility.Collapsed;
        StepText.Text = $"Step {step} of 5";
        StepTitle.Text = step switch
        {
            1 => "Who uses this PC?",
            2 => "Import the bills",
            3 => "When is each bill due?",
            4 => "Income",
            _ => "Balance, overdraft and savings",
        };
        // Back works from steps 2, 4 and 5. Step 1 has nothing before it, and step 3 cannot return
        // to the import panel, which matches Back_Click ignoring step 3.
        BackButton.IsEnabled = step > 3 || step == 2;
        NextButton.Content = step == 5 ? "Finish" : "Next";

        if (step == 3)
        {
            LoadDueDays();
        }

        if (step == 4)
        {
            LoadIncome();
        }

        if (step == 5)
        {
            var money = _host.Session.State.Money;
            BalanceBox.Text = Ui.Plain(money.Balance);
            AsOfPicker.SelectedDate = Ui.ToDateTime(money.BalanceAsOf) ?? DateTime.Today;
            OverdraftBox.Text = money.Overdraft == 0 ? "" : Ui.Plain(money.Overdraft);
            SavingsBox.Text = Ui.Plain(money.Savings);
        }

        // Only steps 3 to 5 are saved here; Next_Click saves step 2 after importing, and step 1 is
        // never saved.
        if (step >= 3)
        {
            _host.Settings.WizardStep = step;
            _host.SaveSettings();
        }
    }

    private void LoadDueDays()
    {
        // Rows are read from ActiveBills each time, so returning from step 4 shows the due days as
        // saved, not earlier unsaved grid edits.
        _dueRows = _host.Session.State.ActiveBills.Select(b => new DueDayRow
        {
            Id = b.Id,
            Name = b.Name,
            Category = b.Category,
            Total = Money.Format(b.Total),
            DueDay = b.DueDay?.ToString() ?? "",
        }).ToList();
        DueGrid.ItemsSource = _dueRows;
    }

    private void LoadIncome()
    {
        var incomes = _host.Session.State.Incomes;
        ChildBenefitBox.Text = Ui.Plain(incomes.GetValueOrDefault("child-benefit")?.Amount);
        ZalnenexWageBox.Text = Ui.Plain(incomes.GetValueOrDefault("zalnenex-wage")?.Amount);
        RenrabexWageBox.Text = Ui.Plain(incomes.GetValueOrDefault("renrabex-wage")?.Amount);
        if (incomes.TryGetValue("child-benefit", out var cb))
        {
            // Shows at most the next two Child Benefit dates within 60 days of today, so one or
            // none may appear.
            var next = IncomeSchedule.Occurrences(cb.Rule, _host.Session.WorkingDays, Dates.Today, Dates.Today.AddDays(60)).Take(2);
            ChildBenefitDates.Text = "Next: " + string.Join(", ", next.Select(Money.DayDate));
        }
    }

    private void Back_Click(object sender, RoutedEventArgs e)
    {
        switch (_step)
        {
            case 2:
                Show(1); // lets them undo an answer they changed their mind about
                break;

            case > 3:
                Show(_step - 1);
                break;
        }
    }

    private async void Next_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            switch (_step)
            {
                case 1:
                    _host.SetUser(UserRenrabex.IsChecked == true ? _host.Household.Members[1] : _host.Household.Members[0]);
                    // Next is disabled during the reload so a second click cannot start another
                    // one.
                    NextButton.IsEnabled = false;
                    await _host.ReloadAsync(true);
                    NextButton.IsEnabled = true;
                    // When offline, the wizard stays on step 1 with the offline notice shown, so
                    // the person can try again.
                    if (!_host.IsOnline)
                    {
                        OfflineText.Visibility = Visibility.Visible;
                        return;
                    }

                    OfflineText.Visibility = Visibility.Collapsed;
                    // Existing data plus a saved step of 2 or more shows the import panel without
                    // importing again. Existing data without such a step skips the rest of the
                    // wizard.
                    if (!_host.Session.State.IsEmpty && _host.Settings.WizardStep >= 2)
                    {
                        Show(2);
                        break;
                    }

                    if (!_host.Session.State.IsEmpty)
                    {
                        _host.Log.Info("Wizard: data already exists, skipping to the main screen");
                        Finish();
                        break;
                    }

                    // A missing seed file is not an error; the step still moves on, with a message
                    // in place of the import summary.
                    if (!File.Exists(_host.SeedPath))
                    {
                        ImportText.Text = $"No seed file was found at {_host.SeedPath}. You can add bills yourself on the Set up bills tab.";
                    }
                    else
                    {
                        var imported = _host.Session.ImportSeed(SeedFile.Load(_host.SeedPath));
                        // After the import, the Essential and Optional totals of the current cycle
                        // are shown and logged.
                        var cycle = _host.Session.Engine.Current(Dates.Today);
                        var summary = _host.Session.Engine.Summarise(cycle, Dates.Today, _host.LeadDays);
                        ImportText.Text = $"Imported {imported} bills and {_host.Session.State.Incomes.Count} income sources.\n\n"
                            + $"Essential {Money.Format(summary.TotalIn("Essential"))}, Optional {Money.Format(summary.TotalIn("Optional"))}.";
                        _host.Log.Info($"Wizard: imported {imported} bills; Essential {summary.TotalIn("Essential")}, Optional {summary.TotalIn("Optional")}");
                    }

                    // Saved here because Show does not save step 2, so reopening after this point
                    // resumes at step 3.
                    _host.Settings.WizardStep = 2;
                    _host.SaveSettings();
                    Show(2);
                    break;

                case 2:
                    Show(3);
                    break;

                case 3:
                    // The first CommitEdit ends a cell still being edited and the second commits
                    // its row, so the last typed due day reaches _dueRows before it is read.
                    DueGrid.CommitEdit();
                    DueGrid.CommitEdit();

                    var dueDays = new Dictionary<string, int?>();
                    // Every row is checked before anything is saved, so one bad entry stops the
                    // step and no due days change.
                    foreach (var row in _dueRows)
                    {
                        if (!Ui.TryDay(row.DueDay, out var day))
                        {
                            Ui.Warn(this, $"\"{row.DueDay}\" isn't a valid due day for {row.Name}. Use 1-31 or leave it blank.");
                            return;
                        }

                        dueDays[row.Id] = day;
                    }

                    _host.Session.SetDueDays(dueDays);
                    Show(4);
                    break;

                case 4:
                    // Incomes are saved one at a time, so if a later box is invalid, the earlier
                    // ones are already stored.
                    if (!SetIncome("child-benefit", ChildBenefitBox.Text, "Child Benefit"))
                    {
                        return;
                    }

                    if (!SetIncome("zalnenex-wage", ZalnenexWageBox.Text, "Zalnenex's wages"))
                    {
                        return;
                    }

                    if (!SetIncome("renrabex-wage", RenrabexWageBox.Text, "Renrabex's wages"))
                    {
                        return;
                    }

                    Show(5);
                    break;

                case 5:
                    // Blank boxes leave the stored value unchanged. A valid balance is always
                    // saved, with the picked date, or today if no date is picked.
                    if (!string.IsNullOrWhiteSpace(BalanceBox.Text))
                    {
                        if (!Ui.TryMoney(BalanceBox.Text, out var balance))
                        {
                            Ui.Warn(this, "The balance isn't a valid amount.");
                            return;
                        }

                        _host.Session.SetBalance(balance, Ui.ToDateOnly(AsOfPicker.SelectedDate) ?? Dates.Today);
                    }

                    if (!string.IsNullOrWhiteSpace(OverdraftBox.Text))
                    {
                        if (!Ui.TryMoney(OverdraftBox.Text, out var overdraft))
                        {
                            Ui.Warn(this, "The overdraft limit isn't a valid amount.");
                            return;
                        }

                        // Overdraft and savings are saved only when they differ from the stored
                        // value. Show leaves the overdraft box blank when it is 0, so a blank box
                        // keeps 0.
                        if (overdraft != _host.Session.State.Money.Overdraft)
                        {
                            _host.Session.SetOverdraft(overdraft);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(SavingsBox.Text))
                    {
                        if (!Ui.TryMoney(SavingsBox.Text, out var savings))
                        {
                            Ui.Warn(this, "Savings isn't a valid amount.");
                            return;
                        }

                        if (savings != _host.Session.State.Money.Savings)
                        {
                            _host.Session.SetSavings(savings);
                        }
                    }

                    Finish();
                    break;
            }
        }
        catch (Exception ex)
        {
            _host.Log.Error("Wizard step failed", ex);
            Ui.Warn(this, ex.Message);
            // Re-enabling Next undoes the step 1 disable when the reload throws.
            NextButton.IsEnabled = true;
        }
    }

    private bool SetIncome(string id, string text, string label)
    {
        // An income id missing from the state is skipped and counts as success, so its box is
        // ignored.
        if (!_host.Session.State.Incomes.TryGetValue(id, out var income))
        {
            return true;
        }

        // A blank box stores a null amount, which clears it. The edit goes through Clone, so
        // UpdateIncome receives both the old and the new income.
        decimal? amount = null;
        if (!string.IsNullOrWhiteSpace(text))
        {
            if (!Ui.TryMoney(text, out var value))
            {
                Ui.Warn(this, label + " isn't a valid amount.");
                return false;
            }

            amount = value;
        }

        var edited = income.Clone();
        edited.Amount = amount;
        _host.Session.UpdateIncome(income, edited);
        return true;
    }

    private void Finish()
    {
        _host.Settings.WizardCompleted = true;
        // With the step at 0, the constructor's resume rule starts any later run at step 1.
        _host.Settings.WizardStep = 0;
        _host.SaveSettings();
        _host.Log.Info("First-run wizard finished");
        // Setting DialogResult to true closes the window and hands true back to whoever showed it
        // as a dialog.
        DialogResult = true;
    }
}
