/*
 * Avalonia page for one PvP opponent's details, whose view model is built from the opponent's name
 * and receives battle-row presses as selections.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Foot_Tracker.ViewModels;

namespace ProTracker.Companion.Views.Pages;

public partial class PvpDetailPage : UserControl
{
    public PvpDetailPage() => InitializeComponent();

    /// <summary>
    /// Chains to the parameterless constructor so the layout loads before the view model is
    /// attached.
    /// </summary>
    public PvpDetailPage(string opponentName) : this()
    {
        DataContext = new PvpOpponentDetailViewModel(opponentName);
    }

    private void BattleRow_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Silently ignores the press unless both the row and the page carry the expected data
        // contexts.
        if (sender is Control c && c.DataContext is PvpBattleRow row
            && DataContext is PvpOpponentDetailViewModel vm)
            vm.SelectBattleCommand.Execute(row);
    }
}
