/*
 * Builds one boss's page from the entry in TrackerStore.Bosses that matches the name, and wraps
 * its NPCs, team members, moves and rewards in display items that load their pictures when they
 * are built. The last step of the constructor sets SelectedNpcPortrait, which runs
 * OnSelectedNpcPortraitChanged, so the first NPC's team fills TeamMembers and its first member is
 * selected. The two reward toggles switch each other off, and ShowTeamDetails is true only while
 * both are off. When no boss matches, only BossName and ErrorMessage are set and every list stays
 * empty.
 */
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using ProTracker.Companion.Models;

namespace Foot_Tracker.ViewModels;

/// <summary>
/// A boss's page: its header, the chosen NPC's team with one member selected, and the Rewards and
/// 3-Time Rewards toggles, of which at most one is on; with neither on the team details show.
/// </summary>
public sealed partial class BossDetailViewModel : ObservableObject
{
    public BossDetailViewModel(string bossName)
    {
        BossName = bossName;
        // The match is exact and case-sensitive, and if two bosses share a name the first one in
        // bosses.json is used.
        var boss = TrackerStore.Bosses.FirstOrDefault(b => b.Name == bossName);
        // The early return leaves every property at its initializer, so the lists and TeamMembers
        // are empty and HasError is true, as Unknown_boss_shows_the_error checks.
        if (boss == null)
        {
            ErrorMessage = $"No boss named {bossName} in the tracker's data. Import it again from the Data tab.";
            return;
        }
        RegionText = boss.Region;
        SubtitleText = boss.Subtitle;
        BossImage = TrackerStore.Image(boss.Name);
        RequirementsText = boss.Requirements;
        LocationText = boss.Location;
        // Each portrait builds its whole team's items at once, so every NPC's sprites, item images
        // and move icons load here, not when that NPC is chosen.
        NpcPortraits = boss.Npcs.Select(n => new BossNpcPortraitItem(n)).ToList();
        RewardSummaryText = boss.Rewards.Summary;
        RewardDetailText = boss.Rewards.Detail;
        RewardItems = boss.Rewards.Items.Select(n => new RewardImageItem(n)).ToList();
        PokemonRewards = boss.Rewards.Pokemon.Select(n => new RewardImageItem(n)).ToList();
        // This is false when bosses.json has no threeTimeRewards object for the boss, and
        // BossTests shows the 3-Time Rewards toggle disabled for such a boss.
        HasThreeTimeRewards = boss.ThreeTimeRewards != null;
        ThreeTimeRewardTitle = boss.ThreeTimeRewards?.Title;
        ThreeTimeRewardNote = boss.ThreeTimeRewards?.Note;
        // The ?. chain gives null when there is no threeTimeRewards object, and ?? turns that into
        // an empty list.
        ThreeTimeRewardPokemon = boss.ThreeTimeRewards?.Pokemon.Select(n => new RewardImageItem(n)).ToList() ?? [];
        // With no NPCs this assigns null over null, so the change hook does not run and
        // TeamMembers stays empty.
        SelectedNpcPortrait = NpcPortraits.FirstOrDefault();
    }

    public string BossName { get; }
    public string? RegionText { get; }
    public string? SubtitleText { get; }
    public Bitmap? BossImage { get; }
    public bool HasBossImage => BossImage != null;
    public string? RequirementsText { get; }
    public string? LocationText { get; }
    public string? ErrorMessage { get; }
    public bool HasError => ErrorMessage != null;

    public IReadOnlyList<BossNpcPortraitItem> NpcPortraits { get; } = [];
    public bool HasNpcPortraits => NpcPortraits.Count > 0;
    /// <summary>
    /// Choosing needs at least two NPCs; for a boss with a single NPC, BossTests finds the NPC list
    /// not hit-testable.
    /// </summary>
    public bool CanSelectNpc => NpcPortraits.Count > 1;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SelectedNpcName), nameof(HasSelectedNpcName))]
    private BossNpcPortraitItem? selectedNpcPortrait;

    public string? SelectedNpcName => SelectedNpcPortrait?.Name;
    public bool HasSelectedNpcName => SelectedNpcPortrait != null;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasTeam))]
    private IReadOnlyList<BossTeamMemberItem> teamMembers = [];

    public bool HasTeam => TeamMembers.Count > 0;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasSelectedTeamMember))]
    private BossTeamMemberItem? selectedTeamMember;

    public bool HasSelectedTeamMember => SelectedTeamMember != null;

    /// <summary>The chosen NPC's team fills the strip, its first member selected.</summary>
    partial void OnSelectedNpcPortraitChanged(BossNpcPortraitItem? value)
    {
        // Clearing the NPC gives an empty team rather than null.
        TeamMembers = value?.Team ?? [];
        // Every change of NPC resets the member selection, so picking Clair gives the team
        // [Kingdra] with Kingdra selected, and an empty team gives null.
        SelectedTeamMember = TeamMembers.FirstOrDefault();
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowTeamDetails))]
    private bool showRewards;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowTeamDetails))]
    private bool showThreeTimeRewards;

    public bool ShowTeamDetails => !ShowRewards && !ShowThreeTimeRewards;

    /// <summary>
    /// Only switching on clears the other toggle. ShowRewards=true sets ShowThreeTimeRewards=false,
    /// whose hook gets false and does nothing, so the two hooks cannot call each other in a loop.
    /// </summary>
    partial void OnShowRewardsChanged(bool value)
    {
        if (value) ShowThreeTimeRewards = false;
    }

    partial void OnShowThreeTimeRewardsChanged(bool value)
    {
        if (value) ShowRewards = false;
    }

    public string? RewardSummaryText { get; }
    public string? RewardDetailText { get; }
    public IReadOnlyList<RewardImageItem> RewardItems { get; } = [];
    public IReadOnlyList<RewardImageItem> PokemonRewards { get; } = [];

    public bool HasThreeTimeRewards { get; }
    public string? ThreeTimeRewardTitle { get; }
    public string? ThreeTimeRewardNote { get; }
    public IReadOnlyList<RewardImageItem> ThreeTimeRewardPokemon { get; } = [];
}

/// <summary>One NPC of the boss; ActiveSprite is the name of its picture.</summary>
public sealed class BossNpcPortraitItem(BossNpc npc)
{
    public string Name => npc.Name;
    public string ActiveSprite => npc.Name;
    /// <summary>
    /// This is worked out once, by loading the bitmap and throwing it away, so a picture added to
    /// images/ later does not change it.
    /// </summary>
    public bool HasSprite { get; } = TrackerStore.Image(npc.Name) != null;
    public string? Location => npc.Location;
    public bool HasLocation => !string.IsNullOrEmpty(npc.Location);
    public IReadOnlyList<BossTeamMemberItem> Team { get; } = npc.Team.Select(m => new BossTeamMemberItem(m)).ToList();
}

/// <summary>One member of an NPC's team, for the strip and the member panel.</summary>
public sealed class BossTeamMemberItem(BossTeamMember member)
{
    public string Name => member.Species.Name;
    public Bitmap? Sprite { get; } = TrackerStore.Image(member.Species.Name);
    public bool HasSprite => Sprite != null;
    public BossSpecies Species => member.Species;
    public IReadOnlyList<string> Types => member.Species.Types;
    public string? Nature => member.Nature;
    public string? Ability => member.Ability;
    public string? ItemName => member.Item;
    /// <summary>
    /// A member with no item passes null, and Image returns null for a null or empty name, so
    /// HasItemImage is false.
    /// </summary>
    public Bitmap? ItemImage { get; } = TrackerStore.Image(member.Item);
    public bool HasItemImage => ItemImage != null;
    public string? Description => member.Description;
    public IReadOnlyList<BossMoveDisplayItem> Moves { get; } = member.Moves.Select(m => new BossMoveDisplayItem(m)).ToList();
}

/// <summary>A move with the icon of its type.</summary>
public sealed class BossMoveDisplayItem(BossMove move)
{
    public string Name => move.Name;
    /// <summary>
    /// A move with no type gets no icon.
    /// </summary>
    public Bitmap? Icon { get; } = TrackerStore.Image(move.Type);
}

/// <summary>A reward (an item or a Pokémon) with its picture.</summary>
public sealed class RewardImageItem(string name)
{
    public string Name => name;
    public Bitmap? Sprite { get; } = TrackerStore.Image(name);
}
