using ProTracker.Companion.Models;

namespace Foot_Tracker.ViewModels;

/// <summary>The PVP tab: every opponent once, the most recently faced first.</summary>
public sealed class PreviouslyBattledUsersViewModel
{
    public PreviouslyBattledUsersViewModel()
    {
        Opponents = TrackerStore.Battles
            .GroupBy(b => b.Opponent)
            .Select(g => new PvpOpponentDisplayItem(g.Key, g.OrderByDescending(b => b.When).ToList()))
            .OrderByDescending(o => o.Latest.When)
            .ToList();
    }

    public IReadOnlyList<PvpOpponentDisplayItem> Opponents { get; }

    public bool IsEmpty => Opponents.Count == 0;
}

/// <summary>One opponent's row: the result of the latest battle, times faced, when last seen.</summary>
public sealed class PvpOpponentDisplayItem(string name, IReadOnlyList<PvpBattle> newestFirst)
{
    internal PvpBattle Latest => newestFirst[0];

    public string Name => name;
    public bool IsWin => Latest.IsWin;
    public bool IsLoss => Latest.IsLoss;
    public bool IsResultUnknown => !IsWin && !IsLoss;
    public int TimesFaced => newestFirst.Count;
    public string LastSeenText => Latest.WhenText;
}
