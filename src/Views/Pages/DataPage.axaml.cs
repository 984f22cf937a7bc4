/*
 * Lets the user pick the tracker's folder and imports it in three stages: read pvp.json,
 * bosses.json and the images subfolder through the storage API, check that each JSON text parses,
 * then write them into Bootstrap.DataFolder and reload TrackerStore. Every outcome ends in a
 * message in StatusText.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using ProTracker.Companion.Models;
using System.Text.Json;

namespace ProTracker.Companion.Views.Pages;

/// <summary>Imports the tracker's data folder into the app's own copy.</summary>
public partial class DataPage : UserControl
{
    public DataPage() => InitializeComponent();

    private async void Import_Click(object? sender, RoutedEventArgs e)
    {
        var picked = await TopLevel.GetTopLevel(this)!.StorageProvider.OpenFolderPickerAsync(
            new FolderPickerOpenOptions { Title = "The tracker's data folder" });
        // A cancelled picker returns no folders, so nothing happens.
        if (picked.Count > 0) await ImportAsync(picked[0]);
    }

    /// <summary>
    /// Copies pvp.json, bosses.json and images/ through the storage API (on a phone the folder has
    /// no local path) and reloads them. A folder with neither json file, or one that does not parse,
    /// is refused and the data already there stays.
    /// </summary>
    public async Task ImportAsync(IStorageFolder folder)
    {
        var texts = new Dictionary<string, string>();
        IStorageFolder? images = null;
        await foreach (var item in folder.GetItemsAsync())
        {
            // Names must match exactly. Other files, and folders other than images, are skipped.
            if (item is IStorageFile file && item.Name is "pvp.json" or "bosses.json")
            {
                await using var stream = await file.OpenReadAsync();
                texts[item.Name] = await new StreamReader(stream).ReadToEndAsync();
            }
            else if (item is IStorageFolder sub && item.Name == "images") images = sub;
        }
        // Refusing here leaves both the store and the app's copy as they were.
        if (texts.Count == 0)
        {
            StatusText.Text = "That folder holds neither pvp.json nor bosses.json: nothing was imported.";
            return;
        }
        // All texts are checked before any file is written, so one bad file stops the whole
        // import. The parsed lists are thrown away, and JSON null parses to an empty list, so it
        // passes.
        foreach (var (name, text) in texts)
        {
            try
            {
                if (name == "pvp.json") TrackerStore.ParseBattles(text);
                else TrackerStore.ParseBosses(text);
            }
            catch (JsonException)
            {
                // Only JsonException is handled here.
                StatusText.Text = $"{name} in that folder does not parse: nothing was imported.";
                return;
            }
        }

        Directory.CreateDirectory(Bootstrap.DataFolder);
        // Only the files the folder held are written, and each overwrites the earlier copy. A JSON
        // file that is not in the folder keeps its earlier copy.
        foreach (var (name, text) in texts)
            await File.WriteAllTextAsync(Path.Combine(Bootstrap.DataFolder, name), text);
        if (images != null)
        {
            var target = Directory.CreateDirectory(Path.Combine(Bootstrap.DataFolder, "images")).FullName;
            await foreach (var item in images.GetItemsAsync())
            {
                // Subfolders of images are skipped, and File.Create overwrites pictures with the
                // same name.
                if (item is not IStorageFile image) continue;
                await using var from = await image.OpenReadAsync();
                await using var to = File.Create(Path.Combine(target, image.Name));
                await from.CopyToAsync(to);
            }
        }
        // Reloading from disk makes the counts show what was actually written, for example
        // "Imported 1 battles and 1 bosses."
        Bootstrap.LoadServices();
        StatusText.Text = $"Imported {TrackerStore.Battles.Count} battles and {TrackerStore.Bosses.Count} bosses.";
    }
}
