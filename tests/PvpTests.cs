/*
 * Checks that the PVP tab orders each opponent by their latest battle, and that an opponent's page
 * counts results and switches the selected battle and its log.
 */
using Avalonia.Headless.XUnit;
using Foot_Tracker.ViewModels;
using ProTracker.Companion.Views.Pages;

namespace ProTracker.Companion.Tests;

public class PvpTests
{
    /// <summary>
    /// Misty appears twice, and her later battle has a null result and an empty log. Brock lost,
    /// and Gary's single win is the oldest battle.
    /// </summary>
    private const string Battles = """
        [
          { "opponent": "Misty", "when": "2026-12-10T18:30:00Z", "result": "won", "log": ["Misty sent out Starmie!"] },
          { "opponent": "Brock", "when": "2026-12-11T09:00:00Z", "result": "lost" },
          { "opponent": "Misty", "when": "2026-12-12T20:15:00Z", "result": null, "log": [] },
          { "opponent": "Gary", "when": "2026-12-01T12:00:00Z", "result": "won" }
        ]
        """;

    [AvaloniaFact]
    public void Pvp_tab_lists_each_opponent_once_most_recent_first()
    {
        TestApp.Load();
        // With no battles the list is empty.
        Assert.True(((PreviouslyBattledUsersViewModel)new PvpPage().DataContext!).IsEmpty);

        TestApp.Load(pvp: Battles);
        var vm = (PreviouslyBattledUsersViewModel)new PvpPage().DataContext!;

        Assert.False(vm.IsEmpty);
        // Opponents are ordered by their own latest battle, so Misty comes first and Gary, with
        // the oldest battle, comes last.
        Assert.Equal(["Misty", "Brock", "Gary"], vm.Opponents.Select(o => o.Name));
        var misty = vm.Opponents[0];
        Assert.Equal(2, misty.TimesFaced);
        // The row follows only Misty's latest battle, which has no result, even though she was
        // beaten earlier.
        Assert.True(misty.IsResultUnknown);
        Assert.False(misty.IsWin || misty.IsLoss);
        Assert.True(vm.Opponents[1].IsLoss);
        Assert.True(vm.Opponents[2].IsWin);
    }

    [AvaloniaFact]
    public void Opponent_page_shows_the_log_of_the_selected_battle()
    {
        TestApp.Load(pvp: Battles);
        var vm = (PvpOpponentDetailViewModel)new PvpDetailPage("Misty").DataContext!;

        Assert.Equal("Misty", vm.Title);
        Assert.Equal("1 won, 0 lost", vm.Record);
        // Nothing is selected until the command runs.
        Assert.False(vm.HasSelectedBattle);
        var (latest, earlier) = (vm.Battles[0], vm.Battles[1]);
        Assert.Equal(2, vm.Battles.Count);
        Assert.True(latest.IsUnknown);
        Assert.True(earlier.IsWin);

        vm.SelectBattleCommand.Execute(earlier);
        Assert.True(vm.HasSelectedBattle);
        Assert.True(earlier.IsSelected);
        Assert.Equal(["Misty sent out Starmie!"], vm.SelectedBattle!.LogLines);

        // Moving the selection clears the earlier row's flag, and the latest battle's empty log
        // gives HasLog false.
        vm.SelectBattleCommand.Execute(latest);
        Assert.Same(latest, vm.SelectedBattle);
        Assert.False(earlier.IsSelected);
        Assert.False(latest.HasLog);
    }
}
