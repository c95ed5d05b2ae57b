using Microsoft.UI.Xaml;

namespace Bills.App;

/// <summary>The one window: the shell, with the toast layer over it.</summary>
public sealed partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
