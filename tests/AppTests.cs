/*
 * Drives MainView headlessly through its tabs, a page pushed onto Nav and Back, checking the page
 * host, title, Back visibility and active tab classes. A second test checks BuilderMoveChoice's
 * callback and change notifications.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using ProTracker.Companion.ViewModels;
using ProTracker.Companion.Views;
using ProTracker.Companion.Views.Pages;

namespace ProTracker.Companion.Tests;

public class AppTests
{
    [AvaloniaFact]
    public void MainView_switches_tabs_shows_a_pushed_page_and_goes_back()
    {
        TestApp.Load();
        var view = new MainView();
        TestApp.Show(view);
        var host = view.FindControl<ContentControl>("PageHost")!;
        var title = view.FindControl<TextBlock>("TitleText")!;
        var back = view.FindControl<Button>("BackButton")!;
        var bossesTab = view.FindControl<Button>("BossesTab")!;
        Assert.IsType<PvpPage>(host.Content);
        Assert.False(back.IsVisible);

        // A Click runs Tab_Click, which resets Nav to a new BossesPage titled with the button's
        // content.
        bossesTab.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.IsType<BossesPage>(host.Content);
        Assert.Equal("Bosses", title.Text);
        Assert.Contains("active", bossesTab.Classes);
        Assert.DoesNotContain("active", view.FindControl<Button>("PvpTab")!.Classes);

        // A direct push still updates the view through Nav.Changed, and two pages on the stack
        // make Back visible.
        Nav.Push(new PvpDetailPage("Misty"), "Misty");
        Assert.IsType<PvpDetailPage>(host.Content);
        Assert.Equal("Misty", title.Text);
        Assert.True(back.IsVisible);

        // Back leaves one page on the stack, so the button hides again.
        back.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.IsType<BossesPage>(host.Content);
        Assert.Equal("Bosses", title.Text);
        Assert.False(back.IsVisible);

        // Each tab builds a new page and replaces the whole stack.
        view.FindControl<Button>("DataTab")!.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.IsType<DataPage>(host.Content);
    }

    [Fact]
    public void BuilderMoveChoice_calls_the_owner_back_only_when_ticked()
    {
        var calls = new List<BuilderMoveChoice>();
        var choice = new BuilderMoveChoice("Surf", calls.Add);
        var changed = new List<string?>();
        choice.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        // Ticking passes the choice itself to the owner's callback, and unticking adds no call.
        choice.IsChosen = true;
        Assert.Equal([choice], calls);
        choice.IsChosen = false;
        Assert.Single(calls);

        choice.IsChosen = true;
        changed.Clear();
        choice.Untick();
        Assert.False(choice.IsChosen);
        // The second call comes from ticking again before Untick, not from Untick itself.
        Assert.Equal(2, calls.Count);
        Assert.Contains(nameof(BuilderMoveChoice.IsChosen), changed);
    }
}
