using Avalonia.Controls;

namespace ProTracker.Companion.Views;

/// <summary>The page stack that MainView shows: the page on top, with the title of each page.</summary>
public static class Nav
{
    private static readonly List<(Control Page, string Title)> Pages = [];

    /// <summary>Set by the MainView that shows the stack; runs after every change.</summary>
    public static Action? Changed { get; set; }

    public static (Control Page, string Title) Top => Pages[^1];

    public static bool CanGoBack => Pages.Count > 1;

    /// <summary>Puts the page at the bottom of an emptied stack, as a tab does.</summary>
    public static void Reset(Control page, string title)
    {
        Pages.Clear();
        Push(page, title);
    }

    public static void Push(Control page, string title)
    {
        Pages.Add((page, title));
        Changed?.Invoke();
    }

    public static void Back()
    {
        Pages.RemoveAt(Pages.Count - 1);
        Changed?.Invoke();
    }
}
