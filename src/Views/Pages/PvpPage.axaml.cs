using Avalonia.Controls;
using Avalonia.Input;
using Foot_Tracker.ViewModels;

namespace ProTracker.Companion.Views.Pages;

/// <summary>
/// Every PVP battle the tracker detected, most recent opponent first. Tapping an opponent
/// opens PvpDetailPage for that opponent's history.
/// </summary>
public partial class PvpPage : UserControl
{
    public PvpPage()
    {
        InitializeComponent();
        DataContext = new PreviouslyBattledUsersViewModel();
    }

    private void OpponentRow_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // The tapped row's DataContext is its opponent item; a blank name skips navigation, since
        // the detail page is keyed by name.
        if (sender is Control { DataContext: PvpOpponentDisplayItem item } && !string.IsNullOrWhiteSpace(item.Name))
            Nav.Push(new PvpDetailPage(item.Name), item.Name);
    }
}
