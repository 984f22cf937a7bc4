using Avalonia.Media.Imaging;
using System.Text.Json;

namespace ProTracker.Companion.Models;

/// <summary>One PVP battle from the tracker's pvp.json.</summary>
public sealed class PvpBattle
{
    public string Opponent { get; init; } = "";
    public DateTimeOffset When { get; init; }
    /// <summary>"won", "lost", or null when the tracker did not see the end.</summary>
    public string? Result { get; init; }
    /// <summary>The lines the game printed; null or empty when nothing was captured.</summary>
    public List<string>? Log { get; init; }

    public bool IsWin => Result == "won";
    public bool IsLoss => Result == "lost";
    public string WhenText => When.ToLocalTime().ToString("d MMM yyyy HH:mm");
}

/// <summary>One boss from the tracker's bosses.json.</summary>
public sealed class Boss
{
    public string Name { get; init; } = "";
    public string? Region { get; init; }
    public string? Subtitle { get; init; }
    public string? Requirements { get; init; }
    public string? Location { get; init; }
    public List<BossNpc> Npcs { get; init; } = [];
    public BossRewards Rewards { get; init; } = new();
    public BossThreeTimeRewards? ThreeTimeRewards { get; init; }
}

public sealed class BossNpc
{
    public string Name { get; init; } = "";
    public string? Location { get; init; }
    public List<BossTeamMember> Team { get; init; } = [];
}

public sealed class BossTeamMember
{
    public BossSpecies Species { get; init; } = new();
    public string? Nature { get; init; }
    public string? Ability { get; init; }
    public string? Item { get; init; }
    public string? Description { get; init; }
    public List<BossMove> Moves { get; init; } = [];
}

public sealed class BossSpecies
{
    public string Name { get; init; } = "";
    public List<string> Types { get; init; } = [];
}

public sealed class BossMove
{
    public string Name { get; init; } = "";
    public string? Type { get; init; }
}

public sealed class BossRewards
{
    public string? Summary { get; init; }
    public string? Detail { get; init; }
    public List<string> Items { get; init; } = [];
    public List<string> Pokemon { get; init; } = [];
}

public sealed class BossThreeTimeRewards
{
    public string? Title { get; init; }
    public string? Note { get; init; }
    public List<string> Pokemon { get; init; } = [];
}

/// <summary>
/// The one store that the view models read: the app's copy of the tracker's data, as
/// Bootstrap.LoadServices last loaded it.
/// </summary>
public static class TrackerStore
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);
    private static string imagesFolder = "";

    public static IReadOnlyList<PvpBattle> Battles { get; private set; } = [];
    public static IReadOnlyList<Boss> Bosses { get; private set; } = [];

    /// <summary>Throws JsonException when the text is not an array of battles.</summary>
    public static List<PvpBattle> ParseBattles(string json) =>
        JsonSerializer.Deserialize<List<PvpBattle>>(json, Options) ?? [];

    /// <summary>Throws JsonException when the text is not an array of bosses.</summary>
    public static List<Boss> ParseBosses(string json) =>
        JsonSerializer.Deserialize<List<Boss>>(json, Options) ?? [];

    /// <summary>Reads pvp.json, bosses.json and images/ from the folder; a missing file is no data.</summary>
    public static void Load(string folder)
    {
        var pvp = Path.Combine(folder, "pvp.json");
        var bosses = Path.Combine(folder, "bosses.json");
        Battles = File.Exists(pvp) ? ParseBattles(File.ReadAllText(pvp)) : [];
        Bosses = File.Exists(bosses) ? ParseBosses(File.ReadAllText(bosses)) : [];
        imagesFolder = Path.Combine(folder, "images");
    }

    /// <summary>The picture images/NAME.png, or null when there is none.</summary>
    public static Bitmap? Image(string? name)
    {
        var path = Path.Combine(imagesFolder, name + ".png");
        return !string.IsNullOrEmpty(name) && File.Exists(path) ? new Bitmap(path) : null;
    }
}
