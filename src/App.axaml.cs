/*
 * Sets up the Avalonia app by loading its XAML, then loading services and, under a single-view
 * lifetime, making a new MainView the root view.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using ProTracker.Companion.Views;

namespace ProTracker.Companion
{
    public class App : Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // Runs before MainView is constructed.
            Bootstrap.LoadServices();
            // Other lifetime kinds get no view set here.
            if (ApplicationLifetime is ISingleViewApplicationLifetime singleView)
            {
                singleView.MainView = new MainView();
            }
            base.OnFrameworkInitializationCompleted();
        }
    }
}
