namespace Bills.App.Views.Invoices;

/// <summary>Destination view contract.</summary>
internal interface IEditorScreen
{
  /// <summary>Called after the view is live.</summary>
  void OnActivated();
  /// <summary>Flush in-flight UI state into the VM.</summary>
  void OnCommit();
}
