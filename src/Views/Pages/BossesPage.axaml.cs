/*
 * Lists TrackerStore.Bosses as they are when the page is built, shows EmptyText when there are
 * none, and pushes a boss's detail page onto Nav when one of its rows is pressed.
 */
using Avalonia.Controls;
using Avalonia.Input;
using ProTracker.Companion.Models;

namespace ProTracker.Companion.Views.Pages;

/// <summary>The bosses of the tracker's data; tapping one opens its BossDetailPage.</summary>
public partial class BossesPage : UserControl
{
    public BossesPage()
    {
        InitializeComponent();
        BossList.ItemsSource = TrackerStore.Bosses;
        EmptyText.IsVisible = TrackerStore.Bosses.Count == 0;
    }

    private void BossRow_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // The pressed row's DataContext is its Boss. The detail page is given only the name, and
        // Back returns to this list.
        if (sender is Control { DataContext: Boss boss })
            Nav.Push(new BossDetailPage(boss.Name), boss.Name);
    }
}
