using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Items;

/// <summary>
/// The state of the item editor form.
/// </summary>
public sealed partial class ItemEditorViewModel : ObservableObject
{
}
