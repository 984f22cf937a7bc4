using ProTracker.Companion.Models;

namespace ProTracker.Companion;

public static class Bootstrap
{
    /// <summary>The app's own copy of the tracker's data, which the Data tab imports into.</summary>
    public static string DataFolder =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ProTracker.Companion");

    /// <summary>Loads the app's copy of the tracker's data into the store that the view models read.</summary>
    public static void LoadServices() => TrackerStore.Load(DataFolder);
}
