using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Items;

/// <summary>
/// What the item detail pane shows. The item plus its aggregates - built to the same shape the
/// inspector will use.
/// </summary>
public sealed partial class ItemDetailViewModel : ObservableObject
{
}
