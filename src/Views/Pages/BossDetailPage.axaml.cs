/*
 * Builds the whole boss detail page in code rather than markup: a scrolling vertical stack of
 * themed panels for the header, the error line, the team strip, the selected member, the
 * description and rewards, and the moves and Pokémon rewards. Every value comes from string-path
 * bindings against the page's DataContext, which the boss-name constructor sets to a
 * BossDetailViewModel. Flags such as ShowTeamDetails, ShowRewards and ShowThreeTimeRewards each
 * show or hide matching sections in two different panels, so one toggle in the header changes
 * both. Colours come from theme resource lookups that keep following the resource rather than
 * being read once.
 */
using Foot_Tracker.ViewModels;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;

namespace ProTracker.Companion.Views.Pages;

public partial class BossDetailPage : UserControl
{
    public BossDetailPage()
    {
        // BuildLayout runs after InitializeComponent, so the ScrollViewer it assigns to Content
        // replaces any content set during initialization.
        InitializeComponent();
        BuildLayout();
    }

    public BossDetailPage(string bossName) : this()
    {
        // The layout already exists when the view model arrives; the path bindings stay unresolved
        // until this DataContext is set, then all resolve against it.
        DataContext = new BossDetailViewModel(bossName);
    }

    /// <summary>
    /// Sections are added in display order. Each one decides its own visibility through bindings,
    /// so the stack never changes after construction.
    /// </summary>
    private void BuildLayout()
    {
        var root = new StackPanel { Spacing = 10 };
        Content = new ScrollViewer { Content = root };

        root.Children.Add(CreateHeaderPanel());

        var errorText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        // The paths are plain strings resolved at run time, so renaming a view-model property
        // gives no compile error; the binding just yields nothing.
        errorText.Bind(TextBlock.TextProperty, BindTo("ErrorMessage"));
        BindResource(errorText, TextBlock.ForegroundProperty, "ThemeErrorBrush");
        // The error line takes no space unless HasError is true, because an invisible child is
        // skipped by the StackPanel layout.
        errorText.Bind(Visual.IsVisibleProperty, BindTo("HasError"));
        root.Children.Add(errorText);

        root.Children.Add(CreateTeamList());
        root.Children.Add(CreateMemberPanel());
        root.Children.Add(CreateDescriptionPanel());
        root.Children.Add(CreateMovesPanel());
    }

    private Border CreateHeaderPanel()
    {
        var panel = CreateThemedPanel();
        var stack = new StackPanel { Spacing = 6 };
        panel.Child = stack;

        var bossImage = new Image
        {
            Height = 110,
            Stretch = Stretch.Uniform,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        // The image source and its visibility are separate bindings, so HasBossImage must agree
        // with BossImage or an empty 110-pixel-high slot can show.
        bossImage.Bind(Image.SourceProperty, BindTo("BossImage"));
        bossImage.Bind(Visual.IsVisibleProperty, BindTo("HasBossImage"));
        stack.Children.Add(bossImage);

        var titleRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 5 };
        var nameText = CreateBoundText("BossName");
        nameText.FontSize = 22;
        nameText.FontWeight = FontWeight.Bold;
        titleRow.Children.Add(nameText);
        var regionText = CreateBoundText("RegionText");
        regionText.FontSize = 11;
        regionText.Opacity = 0.8;
        regionText.VerticalAlignment = VerticalAlignment.Center;
        // The 4-pixel top margin, together with centred vertical alignment, lines the small region
        // text up with the larger 22-point name beside it.
        regionText.Margin = new Thickness(0, 4, 0, 0);
        titleRow.Children.Add(regionText);
        stack.Children.Add(titleRow);

        var subtitleText = CreateBoundText("SubtitleText");
        subtitleText.FontSize = 13;
        subtitleText.Opacity = 0.75;
        stack.Children.Add(subtitleText);

        var npcList = new ListBox
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            ItemsPanel = new FuncTemplate<Panel>(CreateNpcPortraitsPanel),
            ItemTemplate = new FuncDataTemplate<BossNpcPortraitItem>((_, _) => CreateNpcPortraitView())
        };
        npcList.Bind(Visual.IsVisibleProperty, BindTo("HasNpcPortraits"));
        // When CanSelectNpc is false the list ignores pointer input, so a click cannot change the
        // selection while the portraits still show.
        npcList.Bind(InputElement.IsHitTestVisibleProperty, BindTo("CanSelectNpc"));
        npcList.Bind(ItemsControl.ItemsSourceProperty, BindTo("NpcPortraits"));
        // TwoWay lets a click write the chosen portrait back to SelectedNpcPortrait, and lets the
        // view model set the highlighted portrait itself.
        npcList.Bind(SelectingItemsControl.SelectedItemProperty, BindTo("SelectedNpcPortrait", BindingMode.TwoWay));
        // With scrolling off in both directions, the items panel is laid out within the list's own
        // width and never scrolls.
        ScrollViewer.SetHorizontalScrollBarVisibility(npcList, ScrollBarVisibility.Disabled);
        ScrollViewer.SetVerticalScrollBarVisibility(npcList, ScrollBarVisibility.Disabled);
        stack.Children.Add(npcList);

        var npcNameText = CreateBoundText("SelectedNpcName");
        npcNameText.FontSize = 12;
        npcNameText.FontWeight = FontWeight.Bold;
        npcNameText.Bind(Visual.IsVisibleProperty, BindTo("HasSelectedNpcName"));
        stack.Children.Add(npcNameText);

        var toggleRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        var rewardsToggle = new ToggleButton { Content = "Rewards" };
        // ShowRewards is written here and read by two sections further down: the item rewards in
        // the description panel and the Pokémon rewards in the moves panel.
        rewardsToggle.Bind(ToggleButton.IsCheckedProperty, BindTo("ShowRewards", BindingMode.TwoWay));
        toggleRow.Children.Add(rewardsToggle);
        var threeTimeToggle = new ToggleButton { Content = "3-Time Rewards" };
        threeTimeToggle.Bind(ToggleButton.IsCheckedProperty, BindTo("ShowThreeTimeRewards", BindingMode.TwoWay));
        // The 3-Time toggle cannot be clicked while HasThreeTimeRewards is false, but its bound
        // checked state still follows ShowThreeTimeRewards.
        threeTimeToggle.Bind(InputElement.IsEnabledProperty, BindTo("HasThreeTimeRewards"));
        toggleRow.Children.Add(threeTimeToggle);
        stack.Children.Add(toggleRow);

        var requirementsLabel = CreateLabel("Requirements");
        requirementsLabel.FontSize = 12;
        requirementsLabel.Margin = new Thickness(0, 4, 0, 0);
        stack.Children.Add(requirementsLabel);

        var requirementsText = CreateBoundText("RequirementsText");
        requirementsText.TextWrapping = TextWrapping.Wrap;
        requirementsText.FontSize = 12;
        stack.Children.Add(requirementsText);

        var locationLabel = CreateLabel("Location");
        locationLabel.FontSize = 12;
        stack.Children.Add(locationLabel);

        var locationText = CreateBoundText("LocationText");
        locationText.TextWrapping = TextWrapping.Wrap;
        locationText.FontSize = 12;
        stack.Children.Add(locationText);

        return panel;
    }

    private ListBox CreateTeamList()
    {
        var teamList = new ListBox
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            ItemsPanel = new FuncTemplate<Panel>(CreateTeamPanel),
            ItemTemplate = new FuncDataTemplate<BossTeamMemberItem>((_, _) => CreateTeamMemberView())
        };
        teamList.Bind(Visual.IsVisibleProperty, BindTo("HasTeam"));
        teamList.Bind(ItemsControl.ItemsSourceProperty, BindTo("TeamMembers"));
        teamList.Bind(SelectingItemsControl.SelectedItemProperty, BindTo("SelectedTeamMember", BindingMode.TwoWay));
        // Horizontal scrolling is Auto, so a row wider than the page gets its own scroll bar;
        // vertical growth is left to the page's outer ScrollViewer.
        ScrollViewer.SetHorizontalScrollBarVisibility(teamList, ScrollBarVisibility.Auto);
        ScrollViewer.SetVerticalScrollBarVisibility(teamList, ScrollBarVisibility.Disabled);
        return teamList;
    }

    private Border CreateMemberPanel()
    {
        var panel = CreateThemedPanel();
        // This visibility binding sits on the border, whose DataContext is still the page view
        // model. It must therefore stay outside the grid, whose context changes on the next line.
        panel.Bind(Visual.IsVisibleProperty, BindTo("HasSelectedTeamMember"));

        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") };
        // From here down every path (Sprite, Species.Name, Types, Nature, Ability, ItemImage,
        // ItemName) resolves against the selected team member, not the page view model.
        grid.Bind(StyledElement.DataContextProperty, BindTo("SelectedTeamMember"));
        panel.Child = grid;

        var spriteBorder = new Border
        {
            CornerRadius = new CornerRadius(4),
            Margin = new Thickness(2),
            VerticalAlignment = VerticalAlignment.Top
        };
        // The huntingSprite class is only a style hook; any background or border for the sprite
        // frame comes from styles that match it.
        spriteBorder.Classes.Add("huntingSprite");
        Grid.SetColumn(spriteBorder, 0);
        var sprite = new Image { Width = 80, Height = 80, Stretch = Stretch.Uniform };
        sprite.Bind(Image.SourceProperty, BindTo("Sprite"));
        spriteBorder.Child = sprite;
        grid.Children.Add(spriteBorder);

        var info = new StackPanel
        {
            Margin = new Thickness(12, 0, 0, 0),
            Spacing = 4,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(info, 1);
        grid.Children.Add(info);

        var nameRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            VerticalAlignment = VerticalAlignment.Center
        };
        var speciesText = CreateBoundText("Species.Name");
        speciesText.FontSize = 16;
        speciesText.FontWeight = FontWeight.Bold;
        nameRow.Children.Add(speciesText);
        var types = new ItemsControl
        {
            VerticalAlignment = VerticalAlignment.Center,
            ItemsPanel = new FuncTemplate<Panel>(CreateTypesPanel),
            ItemTemplate = new FuncDataTemplate<string>((_, _) => CreateTypeView())
        };
        types.Bind(ItemsControl.ItemsSourceProperty, BindTo("Types"));
        nameRow.Children.Add(types);
        info.Children.Add(nameRow);

        info.Children.Add(CreateLabeledRun("Nature:", "Nature", false));
        // Only the ability line wraps. Nature values stay on one line, while ability text may be
        // long enough to need more.
        info.Children.Add(CreateLabeledRun("Ability:", "Ability", true));

        var itemRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            VerticalAlignment = VerticalAlignment.Center
        };
        itemRow.Children.Add(CreateLabel("Item:"));
        var itemImage = new Image { Width = 20, Height = 20, Stretch = Stretch.Uniform };
        // As with the boss image, HasItemImage alone decides visibility; the item name text still
        // shows when there is no icon.
        itemImage.Bind(Image.SourceProperty, BindTo("ItemImage"));
        itemImage.Bind(Visual.IsVisibleProperty, BindTo("HasItemImage"));
        itemRow.Children.Add(itemImage);
        itemRow.Children.Add(CreateBoundText("ItemName"));
        info.Children.Add(itemRow);

        return panel;
    }

    private Border CreateDescriptionPanel()
    {
        var panel = CreateThemedPanel();
        var stack = new StackPanel();
        panel.Child = stack;

        var descriptionSection = new StackPanel { Spacing = 4 };
        // This panel keeps the page view model as its context, so the description needs the full
        // SelectedTeamMember.Description path rather than the short form used in the member panel.
        descriptionSection.Bind(Visual.IsVisibleProperty, BindTo("ShowTeamDetails"));
        descriptionSection.Children.Add(CreateLabel("Description"));
        var descriptionText = CreateBoundText("SelectedTeamMember.Description");
        descriptionText.FontSize = 12;
        descriptionText.TextWrapping = TextWrapping.Wrap;
        descriptionSection.Children.Add(descriptionText);
        stack.Children.Add(descriptionSection);

        var rewardsSection = new StackPanel { Spacing = 4 };
        // All three sections in this panel can be visible at once; each one follows only its own
        // flag.
        rewardsSection.Bind(Visual.IsVisibleProperty, BindTo("ShowRewards"));
        rewardsSection.Children.Add(CreateLabel("Item Rewards"));
        var summaryText = CreateBoundText("RewardSummaryText");
        summaryText.FontSize = 12;
        rewardsSection.Children.Add(summaryText);
        var detailText = CreateBoundText("RewardDetailText");
        detailText.FontSize = 12;
        rewardsSection.Children.Add(detailText);
        var rewardItems = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel>(CreateRewardItemsPanel),
            ItemTemplate = new FuncDataTemplate<RewardImageItem>((_, _) => CreateRewardItemView())
        };
        rewardItems.Bind(ItemsControl.ItemsSourceProperty, BindTo("RewardItems"));
        rewardsSection.Children.Add(rewardItems);
        stack.Children.Add(rewardsSection);

        var threeTimeSection = new StackPanel { Spacing = 4 };
        // Turning the 3-Time toggle on shows this title and note, and also the 3-Time Pokémon
        // section in the moves panel.
        threeTimeSection.Bind(Visual.IsVisibleProperty, BindTo("ShowThreeTimeRewards"));
        var threeTimeTitle = CreateBoundText("ThreeTimeRewardTitle");
        threeTimeTitle.FontWeight = FontWeight.Bold;
        threeTimeSection.Children.Add(threeTimeTitle);
        var threeTimeNote = CreateBoundText("ThreeTimeRewardNote");
        threeTimeNote.FontSize = 12;
        threeTimeNote.Opacity = 0.7;
        threeTimeNote.TextWrapping = TextWrapping.Wrap;
        threeTimeSection.Children.Add(threeTimeNote);
        stack.Children.Add(threeTimeSection);

        return panel;
    }

    private Border CreateMovesPanel()
    {
        var panel = CreateThemedPanel();
        var stack = new StackPanel();
        panel.Child = stack;

        var movesSection = new StackPanel { Spacing = 4 };
        movesSection.Bind(Visual.IsVisibleProperty, BindTo("ShowTeamDetails"));
        movesSection.Children.Add(CreateLabel("Moves"));
        var moves = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel>(CreateMovesPanelLayout),
            ItemTemplate = new FuncDataTemplate<BossMoveDisplayItem>((_, _) => CreateMoveView())
        };
        // The full path means the move list refreshes whenever SelectedTeamMember changes, and it
        // is empty while nothing is selected.
        moves.Bind(ItemsControl.ItemsSourceProperty, BindTo("SelectedTeamMember.Moves"));
        movesSection.Children.Add(moves);
        stack.Children.Add(movesSection);

        var pokemonSection = new StackPanel { Spacing = 4 };
        // Item rewards and Pokémon rewards share the ShowRewards flag, so they appear and
        // disappear together even though they sit in separate panels.
        pokemonSection.Bind(Visual.IsVisibleProperty, BindTo("ShowRewards"));
        pokemonSection.Children.Add(CreateLabel("Pokémon Rewards"));
        var pokemonRewards = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel>(CreatePokemonRewardsPanel),
            ItemTemplate = new FuncDataTemplate<RewardImageItem>((_, _) => CreatePokemonRewardView())
        };
        pokemonRewards.Bind(ItemsControl.ItemsSourceProperty, BindTo("PokemonRewards"));
        pokemonSection.Children.Add(pokemonRewards);
        stack.Children.Add(pokemonSection);

        var threeTimeSection = new StackPanel { Spacing = 4 };
        threeTimeSection.Bind(Visual.IsVisibleProperty, BindTo("ShowThreeTimeRewards"));
        threeTimeSection.Children.Add(CreateLabel("3-Time Reward Pokémon"));
        var threeTimePokemon = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel>(CreateThreeTimeRewardsPanel),
            ItemTemplate = new FuncDataTemplate<RewardImageItem>((_, _) => CreateThreeTimeRewardView())
        };
        threeTimePokemon.Bind(ItemsControl.ItemsSourceProperty, BindTo("ThreeTimeRewardPokemon"));
        threeTimeSection.Children.Add(threeTimePokemon);
        stack.Children.Add(threeTimeSection);

        return panel;
    }

    /// <summary>
    /// Builds one wrapping-capable line from inlines: a bold fixed label, a literal space and a Run
    /// bound to path. For example, "Nature:" with path Nature renders as "Nature: " followed by the
    /// bound value. The foreground brush is set once on the TextBlock, and both runs inherit it.
    /// </summary>
    private static TextBlock CreateLabeledRun(string label, string path, bool wrap)
    {
        var text = new TextBlock();
        BindResource(text, TextBlock.ForegroundProperty, "ThemeTextBrush");
        if (wrap)
        {
            text.TextWrapping = TextWrapping.Wrap;
        }
        text.Inlines!.Add(new Run(label) { FontWeight = FontWeight.Bold });
        // Without this separate space inline the label would touch the bound value, because a Run
        // adds no spacing of its own.
        text.Inlines.Add(" ");
        var valueRun = new Run();
        valueRun.Bind(Run.TextProperty, BindTo(path));
        text.Inlines.Add(valueRun);
        return text;
    }

    /// <summary>
    /// Every section frame comes from here, so the 1-pixel border, 4-pixel corners and 10-pixel
    /// padding stay uniform. Further styling can target the themedPanel class.
    /// </summary>
    private static Border CreateThemedPanel()
    {
        var border = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10)
        };
        border.Classes.Add("themedPanel");
        BindResource(border, Border.BorderBrushProperty, "ThemeBorderBrush");
        return border;
    }

    /// <summary>
    /// Labels carry fixed text, unlike CreateBoundText; callers change size and margin on the
    /// returned block as needed.
    /// </summary>
    private static TextBlock CreateLabel(string text)
    {
        var label = new TextBlock { Text = text, FontWeight = FontWeight.Bold };
        BindResource(label, TextBlock.ForegroundProperty, "ThemeTextBrush");
        return label;
    }

    /// <summary>
    /// Callers then adjust font size, weight, opacity or wrapping on the returned block; only the
    /// text and the theme foreground are set here.
    /// </summary>
    private static TextBlock CreateBoundText(string path)
    {
        var text = new TextBlock();
        text.Bind(TextBlock.TextProperty, BindTo(path));
        BindResource(text, TextBlock.ForegroundProperty, "ThemeTextBrush");
        return text;
    }

    /// <summary>
    /// With Default, each target property uses its own registered binding mode; toggles and
    /// selections pass TwoWay explicitly so user changes always reach the view model.
    /// </summary>
    private static Binding BindTo(string path, BindingMode mode = BindingMode.Default)
    {
        return new Binding(path) { Mode = mode };
    }

    private static void BindResource(Control control, AvaloniaProperty property, string key)
    {
        // The resource observable pushes a fresh value whenever the key resolves differently, for
        // example after the control joins the visual tree or the theme changes, so colours update
        // without rebuilding the page.
        control.Bind(property, control.GetResourceObservable(key));
    }

    // The panels and item templates that the layout asks for stand in the other pieces of this class.
    private static Panel CreateNpcPortraitsPanel() => SectionItemsPanel.Build()!;
    /// <summary>
    /// FuncTemplate calls the panel methods once for each items control that hosts them, and
    /// FuncDataTemplate calls the view methods once for each item view it creates. The returned
    /// controls go straight into the layout.
    /// </summary>
    private static Control CreateNpcPortraitView() => ItemViews.BuildNpcPortrait();
    private static Panel CreateTeamPanel() => TeamItemsPanel.Build()!;
    private static Control CreateTeamMemberView() => TeamMemberTemplate.Build(null)!;
    private static Panel CreateTypesPanel() => TypeItemsPanel.Build()!;
    private static Control CreateTypeView() => TypeIconTemplate.Build(null)!;
    private static Panel CreateRewardItemsPanel() => ItemViews.BuildRewardItemsPanel();
    private static Control CreateRewardItemView() => ItemViews.BuildRewardItem();
    private static Panel CreateMovesPanelLayout() => WrapItemsPanel.Build()!;
    private static Control CreateMoveView() => IconLabelTemplate.Build(null)!;
    private static Panel CreatePokemonRewardsPanel() => ItemViews.BuildPokemonRewardsPanel();
    private static Control CreatePokemonRewardView() => ItemViews.BuildPokemonReward();
    private static Panel CreateThreeTimeRewardsPanel() => SpriteItemsPanel.Build()!;
    private static Control CreateThreeTimeRewardView() => SpriteTemplate.Build(null)!;
}
