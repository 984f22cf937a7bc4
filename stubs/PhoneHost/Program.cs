// Stands in for the phone's host, which cannot run here: it gives App a single-view lifetime,
// as the phone does, and shows App's MainView in a phone-sized desktop window.
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using ProTracker.Companion;

var lifetime = DispatchProxy.Create<ISingleViewApplicationLifetime, SingleViewLifetime>();
AppBuilder.Configure<App>().UsePlatformDetect().SetupWithLifetime(lifetime);
var window = new Window
{
    Title = "ProTracker Companion",
    Width = 400,
    Height = 800,
    Content = ((SingleViewLifetime)(object)lifetime).MainView
};
Application.Current!.Run(window);

/// <summary>Keeps the MainView that App sets; the interface cannot be implemented in plain C#.</summary>
public class SingleViewLifetime : DispatchProxy
{
    public Control? MainView { get; private set; }

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        if (method!.Name == "set_MainView") MainView = (Control?)args![0];
        return method.Name == "get_MainView" ? MainView : null;
    }
}
