/*
 * Checks BossDetailPage and its view model against a two-boss data set: the text and images the
 * user sees, member selection, the exclusive reward toggles, switching NPCs, and an unknown name.
 * VisibleTexts counts only text that is actually visible, so hidden panels do not satisfy an
 * assertion.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Foot_Tracker.Converters;
using Foot_Tracker.ViewModels;
using ProTracker.Companion.Views.Pages;
using System.Globalization;

namespace ProTracker.Companion.Tests;

public class BossTests
{
    /// <summary>
    /// Lance has two NPCs, rewards and three-time rewards, and only his first team member has every
    /// field filled in. Sabrina has one NPC, one member and no threeTimeRewards, so she covers the
    /// missing-data cases.
    /// </summary>
    private const string Bosses = """
        [
          { "name": "Lance", "region": "Kanto", "subtitle": "Dragon Master", "requirements": "Beat the Elite Four.",
            "location": "Indigo Plateau",
            "npcs": [
              { "name": "Lance", "location": "Champion's room", "team": [
                { "species": { "name": "Dragonite", "types": ["Dragon", "Flying"] }, "nature": "Adamant",
                  "ability": "Inner Focus", "item": "Leftovers", "description": "Sweeps.",
                  "moves": [ { "name": "Outrage", "type": "Dragon" } ] },
                { "species": { "name": "Gyarados", "types": ["Water"] } } ] },
              { "name": "Clair", "team": [ { "species": { "name": "Kingdra", "types": ["Water"] } } ] } ],
            "rewards": { "summary": "$20,000", "detail": "Once a day.", "items": ["Leftovers"], "pokemon": ["Dratini"] },
            "threeTimeRewards": { "title": "Beat Lance three times", "note": "Per region.", "pokemon": ["Dragonite"] } },
          { "name": "Sabrina", "npcs": [ { "name": "Sabrina", "team": [ { "species": { "name": "Alakazam" } } ] } ],
            "rewards": { "summary": "$10,000" } }
        ]
        """;

    private static (BossDetailPage Page, BossDetailViewModel Vm) Open(string name)
    {
        var page = new BossDetailPage(name);
        // Showing the page builds its visual tree, which the visibility and control lookups need.
        TestApp.Show(page);
        return (page, (BossDetailViewModel)page.DataContext!);
    }

    private static List<string?> VisibleTexts(Control page) =>
        page.GetVisualDescendants().OfType<TextBlock>().Where(t => t.IsEffectivelyVisible).Select(t => t.Text).ToList();

    [AvaloniaFact]
    public void Boss_page_shows_header_team_and_selected_member()
    {
        // Pictures exist only for Lance, Dragonite and Dragon, so Leftovers, Gyarados and Flying
        // have none.
        TestApp.Load(bosses: Bosses, images: ["Lance", "Dragonite", "Dragon"]);
        var (page, vm) = Open("Lance");

        var texts = VisibleTexts(page);
        foreach (var text in new[] { "Lance", "Kanto", "Dragon Master", "Champion's room", "Clair",
                     "Beat the Elite Four.", "Indigo Plateau", "Dragonite", "Gyarados", "Leftovers", "Sweeps.", "Outrage" })
            Assert.Contains(text, texts);
        Assert.Same(vm.TeamMembers[0], vm.SelectedTeamMember);
        Assert.NotNull(vm.BossImage);

        // The member's sprite shows; a picture missing from images/ gives no image and its name shows.
        var images = page.GetVisualDescendants().OfType<Image>().Where(i => i.IsEffectivelyVisible).ToList();
        Assert.Contains(images, i => i.Width == 80 && i.Source != null);
        // Leftovers has no picture, so the item gets no image while its name still shows.
        Assert.False(vm.SelectedTeamMember!.HasItemImage);
        Assert.False(vm.TeamMembers[1].HasSprite);
        // The converter returns a bitmap for a name that has a picture and null for one that does
        // not.
        Assert.NotNull(TypeIconConverter.Instance.Convert("Dragon", typeof(object), null, CultureInfo.InvariantCulture));
        Assert.Null(TypeIconConverter.Instance.Convert("Flying", typeof(object), null, CultureInfo.InvariantCulture));
    }

    [AvaloniaFact]
    public void Rewards_toggles_exclude_each_other_and_three_time_needs_them()
    {
        TestApp.Load(bosses: Bosses);
        var (lance, vm) = Open("Lance");
        Assert.True(vm.ShowTeamDetails);

        // Each toggle switched on turns the other off, and only with both off do the team details
        // show again.
        vm.ShowRewards = true;
        Assert.False(vm.ShowTeamDetails);
        Assert.Contains("$20,000", VisibleTexts(lance));
        vm.ShowThreeTimeRewards = true;
        Assert.False(vm.ShowRewards);
        Assert.Contains("Beat Lance three times", VisibleTexts(lance));
        vm.ShowRewards = true;
        Assert.False(vm.ShowThreeTimeRewards);
        vm.ShowRewards = false;
        Assert.True(vm.ShowTeamDetails);

        // Sabrina has no threeTimeRewards, so her toggle is disabled.
        var threeTime = Open("Sabrina").Page.GetVisualDescendants().OfType<ToggleButton>()
            .Single(t => (string?)t.Content == "3-Time Rewards");
        Assert.False(threeTime.IsEnabled);
    }

    [AvaloniaFact]
    public void Choosing_another_npc_changes_the_team()
    {
        TestApp.Load(bosses: Bosses);
        var (page, vm) = Open("Lance");
        var lists = page.GetVisualDescendants().OfType<ListBox>().ToList();
        // The NPC list is told apart from the team strip by its ItemsSource.
        var npcs = lists.Single(l => l.ItemsSource == vm.NpcPortraits);
        Assert.True(npcs.IsHitTestVisible);

        // Selecting in the ListBox reaches the view model, which swaps the team and selects its
        // first member in the other list.
        npcs.SelectedIndex = 1;
        Assert.Equal("Clair", vm.SelectedNpcName);
        Assert.Equal(["Kingdra"], vm.TeamMembers.Select(m => m.Name));
        Assert.Same(vm.TeamMembers[0], lists.Single(l => l != npcs).SelectedItem);

        var (sabrinaPage, sabrina) = Open("Sabrina");
        // With one NPC the list takes no input.
        Assert.False(sabrinaPage.GetVisualDescendants().OfType<ListBox>().Single(l => l.ItemsSource == sabrina.NpcPortraits).IsHitTestVisible);
    }

    [AvaloniaFact]
    public void Unknown_boss_shows_the_error()
    {
        TestApp.Load(bosses: Bosses);
        // An unknown name shows the error text and leaves the team empty.
        var (page, vm) = Open("Giovanni");
        Assert.True(vm.HasError);
        Assert.Contains(vm.ErrorMessage, VisibleTexts(page));
        Assert.Empty(vm.TeamMembers);
    }
}
