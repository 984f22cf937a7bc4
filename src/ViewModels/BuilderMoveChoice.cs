using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace ProTracker.Companion.ViewModels;

/// <summary>One selectable (ticked) move in the builder's list.</summary>
public sealed partial class BuilderMoveChoice : ObservableObject
{
    private readonly Action<BuilderMoveChoice> chosen;

    public BuilderMoveChoice(string name, Action<BuilderMoveChoice> chosen)
    {
        Name = name;
        this.chosen = chosen;
    }

    public string Name { get; }

    /// <summary>Untick without firing the chosen callback.</summary>
    public void Untick() => SetProperty(ref isChosen, false, nameof(IsChosen));

    [ObservableProperty] private bool isChosen;

    /// <summary>
    /// Runs only through the generated IsChosen setter, never from Untick, and only when the value
    /// actually changes.
    /// </summary>
    partial void OnIsChosenChanged(bool value)
    {
        // Only ticking notifies the owner; unticking by the user stays silent.
        if (value) chosen(this);
    }
}
