using Avalonia.Data.Converters;
using ProTracker.Companion.Models;
using System.Globalization;

namespace Foot_Tracker.Converters;

/// <summary>Turns a name (a type's, an NPC's) into the picture of that name from the data's images/.</summary>
public sealed class TypeIconConverter : IValueConverter
{
    public static readonly TypeIconConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is string name ? TrackerStore.Image(name) : null;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
