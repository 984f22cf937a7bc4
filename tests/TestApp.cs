using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using ProTracker.Companion;
using ProTracker.Companion.Tests;

[assembly: AvaloniaTestApplication(typeof(TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProTracker.Companion.Tests;

/// <summary>The real App, headless, with its data folder under a temporary XDG_DATA_HOME.</summary>
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("companion-home").FullName);
        return AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    /// <summary>Writes a tracker data folder (the json texts given, and images/NAME.png for each name).</summary>
    public static string Folder(string? pvp = null, string? bosses = null, params string[] images)
    {
        var folder = Directory.CreateTempSubdirectory("tracker").FullName;
        if (pvp != null) File.WriteAllText(Path.Combine(folder, "pvp.json"), pvp);
        if (bosses != null) File.WriteAllText(Path.Combine(folder, "bosses.json"), bosses);
        Directory.CreateDirectory(Path.Combine(folder, "images"));
        foreach (var name in images)
            File.WriteAllBytes(Path.Combine(folder, "images", name + ".png"), OnePixelPng);
        return folder;
    }

    /// <summary>Makes such a folder the app's own copy and loads it, as the app does at start.</summary>
    public static void Load(string? pvp = null, string? bosses = null, params string[] images)
    {
        if (Directory.Exists(Bootstrap.DataFolder)) Directory.Delete(Bootstrap.DataFolder, true);
        Directory.Move(Folder(pvp, bosses, images), Bootstrap.DataFolder);
        Bootstrap.LoadServices();
    }

    public static Window Show(Control content)
    {
        var window = new Window { Content = content };
        window.Show();
        return window;
    }

    private static readonly byte[] OnePixelPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
}
