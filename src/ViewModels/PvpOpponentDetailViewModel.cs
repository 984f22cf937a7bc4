/*
 * Gathers one opponent's battles from TrackerStore.Battles, newest first, as rows, and works out
 * the record and summary texts from their results. SelectBattle keeps at most one row's IsSelected
 * true and exposes the chosen row, whose LogLines the page shows.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ProTracker.Companion.Models;

namespace Foot_Tracker.ViewModels;

/// <summary>An opponent's page: the record and the battles, most recent first, one of them selected.</summary>
public sealed partial class PvpOpponentDetailViewModel : ObservableObject
{
    public PvpOpponentDetailViewModel(string opponentName)
    {
        Title = opponentName;
        // The opponent's name must match exactly, and rows are ordered newest first.
        Battles = TrackerStore.Battles
            .Where(b => b.Opponent == opponentName)
            .OrderByDescending(b => b.When)
            .Select(b => new PvpBattleRow(b))
            .ToList();
        // For Misty in PvpTests there is one won battle and one with a null result, so Record is
        // "1 won, 0 lost" and Summary says two battles, one of them unknown.
        Record = $"{Battles.Count(b => b.IsWin)} won, {Battles.Count(b => b.IsLoss)} lost";
        Summary = $"Faced {Battles.Count} times, {Battles.Count(b => b.IsUnknown)} of them with no result recorded.";
    }

    public string Title { get; }
    public string Record { get; }
    public string Summary { get; }
    public IReadOnlyList<PvpBattleRow> Battles { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasSelectedBattle))]
    private PvpBattleRow? selectedBattle;

    public bool HasSelectedBattle => SelectedBattle != null;

    [RelayCommand]
    private void SelectBattle(PvpBattleRow row)
    {
        // The previous row is cleared first, so only one row is highlighted. Choosing the same row
        // again clears it and then sets it back to true.
        if (SelectedBattle != null) SelectedBattle.IsSelected = false;
        row.IsSelected = true;
        SelectedBattle = row;
    }
}

/// <summary>One battle in an opponent's list, with the lines the game printed during it.</summary>
public sealed partial class PvpBattleRow(PvpBattle battle) : ObservableObject
{
    [ObservableProperty] private bool isSelected;

    public string Label => battle.WhenText;
    public bool IsWin => battle.IsWin;
    public bool IsLoss => battle.IsLoss;
    public bool IsUnknown => !IsWin && !IsLoss;
    public bool HasLog => LogLines.Count > 0;
    /// <summary>
    /// A null log gives an empty list, so HasLog is false for a battle with a null log and for one
    /// with an empty log.
    /// </summary>
    public IReadOnlyList<string> LogLines => battle.Log ?? [];
}
