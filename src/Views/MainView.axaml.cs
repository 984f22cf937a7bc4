using Avalonia.Controls;
using Avalonia.Interactivity;
using ProTracker.Companion.Views.Pages;

namespace ProTracker.Companion.Views;

/// <summary>The title and Back on top, the page on top of Nav's stack, the tabs below.</summary>
public partial class MainView : UserControl
{
    public MainView()
    {
        InitializeComponent();
        Nav.Changed = ShowTop;
        Open(PvpTab);
    }

    private void Tab_Click(object? sender, RoutedEventArgs e) => Open((Button)sender!);

    private void Back_Click(object? sender, RoutedEventArgs e) => Nav.Back();

    /// <summary>Marks the tab active and puts a new instance of its page at the bottom of the stack.</summary>
    private void Open(Button tab)
    {
        foreach (var other in new[] { PvpTab, BossesTab, DataTab })
            other.Classes.Set("active", other == tab);
        Control page = tab == PvpTab ? new PvpPage() : tab == BossesTab ? new BossesPage() : new DataPage();
        Nav.Reset(page, (string)tab.Content!);
    }

    private void ShowTop()
    {
        PageHost.Content = Nav.Top.Page;
        TitleText.Text = Nav.Top.Title;
        BackButton.IsVisible = Nav.CanGoBack;
    }
}
