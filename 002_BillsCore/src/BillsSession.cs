using System.Text.Json.Nodes;

namespace Bills.Core;

// Owns the current view of the world (StateBuilder's BillsState) and every action a
// user can take. Folding is not incremental: after every append/merge/seed import the
// session re-folds the whole log — a month of events folds in milliseconds, so this is
// simpler and more obviously correct than trying to apply one event at a time.
public sealed class BillsSession
{
    private readonly object _gate = new();

    // Set and read by ReloadCore to decide whether a fresh load has produced a
    // new world. Without it, listeners redraw on every tick even when nothing
    // changed.
    private string _signature = "";

    public BillsSession(IEventStore store, BankHolidays holidays, EventFactory factory, IAppLog? log = null,
                        HouseholdSettings? settings = null)
    {
        Store = store;
        WorkingDays = new WorkingDays(holidays);
        Factory = factory;
        Log = log ?? NullLog.Instance;
        Settings = settings ?? HouseholdSettings.V1;
        State = StateBuilder.Build([]);
        Engine = new CycleEngine(State, WorkingDays, Settings);
    }

    public IEventStore Store { get; }
    public WorkingDays WorkingDays { get; private set; }
    public EventFactory Factory { get; }
    public IAppLog Log { get; }
    public HouseholdSettings Settings { get; private set; }
    public BillsState State { get; private set; }
    public CycleEngine Engine { get; private set; }

    // The holiday table arrives after the app has launched and the network has been
    // consulted, so the working-day calc cannot be a constructor constant — swap it
    // here and rebuild the engine rather than re-folding (no event changed).
    public void SetHolidays(BankHolidays h)
    {
        lock (_gate)
        {
            WorkingDays = new WorkingDays(h);
            Engine = new CycleEngine(State, WorkingDays, Settings);
        }
    }

    public void SetSettings(HouseholdSettings settings, BankHolidays holidays)
    {
        lock (_gate)
        {
            Settings = settings;
            WorkingDays = new WorkingDays(holidays);
            Engine = new CycleEngine(State, WorkingDays, Settings);
        }
    }

    // Fold the whole log again.
    //
    // Returns whether the world changed — a fingerprint of the loaded
    // events guards the fold, so the poll stops folding them on every tick.
    public bool Reload(bool force = false, bool probe = true)
    {
        lock (_gate)
        {
            return ReloadCore(force, probe);
        }
    }

    private bool ReloadCore(bool force, bool probe)
    {
        var events = Store.LoadAll(probe);   // eager on purpose
        // Count plus every content-derived id, sorted: an equal count can hide a
        // change that swapped one event for another — a remote create replacing
        // a normalised remote duplicate — and an unchanged log must be byte-for-
        // byte equal on this string or the page rebuilds on every tick.
        string sig = $"{events.Count}:{string.Join(",", events.Select(e => e.Id).Order(System.StringComparer.Ordinal))}:{events.Select(e => e.Id).Distinct().Count()}";
        if (!force && sig == _signature) { return false; }
        _signature = sig;
        State = StateBuilder.Build(events);
        Engine = new CycleEngine(State, WorkingDays, Settings);
        // Fast-forward this device's stamp past any event seen from a previous
        // run, or the next change's Undo could shadow it.
        var lastSeen = State.Events.Where(e => e.Device == Factory.Device)
                                   .Select(e => e.Ts).DefaultIfEmpty(DateTime.MinValue).Max();
        Factory.SeenUpTo(lastSeen);
        return true;
    }

    // ---- writes --------------------------------------------------------

    // Every write re-folds before returning, so a caller reads back what it just wrote.
    public ChangeEvent Emit(string type, string entityId, JsonObject? data = null)
    {
        lock (_gate)
        {
            var ev = Factory.Create(type, entityId, data);
            Store.Append(ev);
            ReloadCore(true, probe: false);
            return ev;
        }
    }

    public void EmitMany(IEnumerable<ChangeEvent> events)
    {
        lock (_gate)
        {
            foreach (var e in events) { Store.Append(e); }
            ReloadCore(true, probe: false);
        }
    }

    public int ImportSeed(SeedData seed)
    {
        var events = seed.ToEvents(Factory);
        EmitMany(events);
        Log.Info($"Imported {seed.Bills.Count} bills and {seed.Income.Count} income sources from the seed");
        return seed.Bills.Count;
    }

    public ChangeEvent SetPaid(BillLine line, bool paid) => Emit("PaidSet", line.Bill.Id, new JsonObject
    {
        ["cycleId"] = line.CycleId, ["billId"] = line.Bill.Id, ["occurrence"] = line.Occurrence, ["paid"] = paid,
    });

    // The raw form, for callers that carry these values instead of a BillLine.
    // Carries the occurrence too — without it, ticking one of two lines of the
    // same bill would tick both.
    public ChangeEvent SetPaid(string cycleId, string billId, string occurrence, bool paid) => Emit("PaidSet", billId, new JsonObject
    {
        ["cycleId"] = cycleId, ["billId"] = billId, ["occurrence"] = occurrence, ["paid"] = paid,
    });

    public ChangeEvent LogSpend(string cycleId, string billId, decimal amount, string? note, DateOnly date) => Emit("SpendLogged", billId,
        new JsonObject
        {
            ["cycleId"] = cycleId, ["billId"] = billId, ["amount"] = amount,
            ["note"] = J.Of(string.IsNullOrWhiteSpace(note) ? null : note.Trim()), ["date"] = J.FormatDate(date),
        });

    public Bill NewBill(string name, string category)
    {
        int top = State.Bills.Values.Select(b => b.SortOrder).DefaultIfEmpty(0).Max();
        return new Bill
        {
            Id = "bill-" + Guid.NewGuid().ToString("N")[..12],
            Name = name,
            Category = category,
            SortOrder = top + 1,
        };
    }

    public ChangeEvent CreateBill(Bill b) => Emit("BillCreated", b.Id, b.ToFields());

    public ChangeEvent? UpdateBill(Bill before, Bill after)
    {
        var diff = Bill.Diff(before, after);
        return diff.Count == 0 ? null : Emit("BillUpdated", after.Id, diff);
    }

    public ChangeEvent ArchiveBill(string id, bool archived = true) => Emit(
        "BillArchived", id, new JsonObject { ["archived"] = archived });

    // One event per bill whose due day changed — dueDay lives on the bill, so this is
    // still per-bill last-writer-wins.
    public void SetDueDays(IReadOnlyDictionary<string, int?> dueDays)
    {
        var events = new List<ChangeEvent>();
        foreach (var (id, day) in dueDays)
        {
            if (State.Bills.TryGetValue(id, out var b) && b.DueDay != day)
            {
                events.Add(Factory.Create("BillUpdated", id, new JsonObject { ["dueDay"] = J.Of(day) }));
            }
        }
        if (events.Count > 0) { EmitMany(events); }
    }

    // Move a bill up or down among the active bills, swapping it with its
    // neighbour, and emit an event for every bill whose order changed.
    public void Move(string billId, int delta)
    {
        var list = State.ActiveBills.ToList();
        int i = list.FindIndex(b => b.Id == billId);
        int j = i + delta;
        if (i < 0 || j < 0 || j >= list.Count) { return; }
        (list[i], list[j]) = (list[j], list[i]);
        // Renumber from 1 so sparse orders left by an import settle down.
        var events = new List<ChangeEvent>();
        for (int k = 0; k < list.Count; k++)
        {
            if (list[k].SortOrder != k + 1)
            {
                events.Add(Factory.Create("BillUpdated", list[k].Id, new JsonObject { ["sortOrder"] = k + 1 }));
            }
        }
        EmitMany(events);
    }

    // ---- categories ------------------------------------------------------
    // A category is just a string on a bill, so renaming one is a BillUpdated
    // event per bill in it.

    public void RenameCategory(string from, string to)
    {
        var events = State.Bills.Values
            .Where(b => b.Category.Equals(from, StringComparison.OrdinalIgnoreCase))     // bills predating dedup can still differ in case
            .Select(b => Factory.Create("BillUpdated", b.Id, new JsonObject { ["category"] = to }))
            .ToList();
        EmitMany(events);
    }

    // ---- income sources ---------------------------------------------------

    public ChangeEvent CreateIncome(IncomeSource i) => Emit("IncomeCreated", i.Id, i.ToFields());

    public ChangeEvent? UpdateIncome(IncomeSource before, IncomeSource after)
    {
        var diff = IncomeSource.Diff(before, after);
        return diff.Count == 0 ? null : Emit("IncomeUpdated", after.Id, diff);
    }

    public ChangeEvent ArchiveIncome(string id, bool archived = true) => Emit(
        "IncomeArchived", id, new JsonObject { ["archived"] = archived });

    public ChangeEvent SetBalance(decimal amount, DateOnly asOf) => Emit("BalanceSet", "balance",
        new JsonObject { ["amount"] = amount, ["asOf"] = J.FormatDate(asOf) });

    public ChangeEvent SetOverdraft(decimal amount) => Emit(
        "OverdraftLimitSet", "overdraft", new JsonObject { ["amount"] = Math.Abs(amount) });

    public ChangeEvent SetSavings(decimal amount) => Emit(
        "SavingsSet", "savings", new JsonObject { ["amount"] = amount });

    public ChangeEvent StartCycleManually(DateOnly date) => Emit(
        "CycleStartedManually", J.FormatDate(date), new JsonObject { ["date"] = J.FormatDate(date) });

    // ---- suggestions ------------------------------------------------------

    public ChangeEvent AddSuggestion(string title, string? details, string? relatedBillId,
                                     decimal? proposedAmount, DateOnly? proposedDate)
    {
        if (string.IsNullOrWhiteSpace(title)) { throw new ArgumentException("A title is required", nameof(title)); }
        return Emit("SuggestionCreated", "sug-" + Guid.NewGuid().ToString("N")[..12], new JsonObject
        {
            ["title"] = title.Trim(),
            ["details"] = J.Of(string.IsNullOrWhiteSpace(details) ? null : details.Trim()),
            ["relatedBillId"] = J.Of(relatedBillId),
            ["proposedAmount"] = J.Of(proposedAmount),
            ["proposedDate"] = J.Of(proposedDate),
        });
    }

    public ChangeEvent SetSuggestionStatus(string id, string status) => Emit(
        "SuggestionStatusSet", id, new JsonObject { ["status"] = status });

    public ChangeEvent CommentOnSuggestion(string id, string text) => Emit(
        "SuggestionCommented", id, new JsonObject { ["text"] = text.Trim() });

    public ChangeEvent Undo(string targetEventId) => Emit("Undo", targetEventId,
        new JsonObject { ["targetEventId"] = targetEventId, ["onlyIfUnchanged"] = true });
}
