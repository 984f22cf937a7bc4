/*
 * Imports folders through a real DataPage and checks the status text, the reloaded store and the
 * files in Bootstrap.DataFolder.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Platform.Storage;
using Foot_Tracker.ViewModels;
using ProTracker.Companion.Views.Pages;

namespace ProTracker.Companion.Tests;

public class DataTests
{
    private const string Battles = """[ { "opponent": "Misty", "when": "2026-12-10T18:30:00Z", "result": "won" } ]""";

    /// <summary>
    /// The page is shown in a window to get a StorageProvider, which turns the path into the
    /// IStorageFolder that ImportAsync needs.
    /// </summary>
    private static async Task<string?> Import(string folder)
    {
        var page = new DataPage();
        var window = TestApp.Show(page);
        await page.ImportAsync((await window.StorageProvider.TryGetFolderFromPathAsync(folder))!);
        return page.FindControl<TextBlock>("StatusText")!.Text;
    }

    [AvaloniaFact]
    public async Task Import_copies_the_trackers_folder_and_reloads_it()
    {
        TestApp.Load();
        // One battle, one boss and one picture should all arrive.
        var status = await Import(TestApp.Folder(pvp: Battles, bosses: """[ { "name": "Lance" } ]""", images: ["Lance"]));

        Assert.Equal("Imported 1 battles and 1 bosses.", status);
        Assert.Equal(["Misty"], new PreviouslyBattledUsersViewModel().Opponents.Select(o => o.Name));
        Assert.True(File.Exists(Path.Combine(Bootstrap.DataFolder, "images", "Lance.png")));
    }

    [AvaloniaFact]
    public async Task A_folder_without_data_or_with_bad_json_is_refused()
    {
        // Starts with one battle loaded, so any change after a refused import would show.
        TestApp.Load(pvp: Battles);

        Assert.Contains("neither pvp.json nor bosses.json", await Import(TestApp.Folder()));
        Assert.Contains("bosses.json", await Import(TestApp.Folder(pvp: "[]", bosses: "{ not json")));

        // One opponent both before and after reloading from disk shows that neither refusal wrote
        // anything.
        Assert.Single(new PreviouslyBattledUsersViewModel().Opponents);
        Bootstrap.LoadServices();
        Assert.Single(new PreviouslyBattledUsersViewModel().Opponents);
    }
}
