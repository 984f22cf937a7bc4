/*
 * Builds the Avalonia control trees for a boss's NPC portrait and for the tiles and wrapping
 * panels of two reward grids. Each builder creates new controls and connects them to data only
 * through bindings, so the bound item's DataContext supplies Name, Sprite and the other paths at
 * runtime. Text colours follow the ThemeTextBrush resource. The builders share no state, so they
 * can be called in any order.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Foot_Tracker.Converters;

namespace ProTracker.Companion.Views.Pages
{
    public partial class BossDetailPage : UserControl
    {
        /// <summary>
        /// Holds no fields, so every call depends on nothing but the controls it creates.
        /// </summary>
        private static class ItemViews
        {
            /// <summary>
            /// Builds an NPC's portrait: a fixed icon column beside a column of text. The
            /// returned root is a new control tree on every call, so no control is shared between
            /// templates.
            /// </summary>
            public static Control BuildNpcPortrait()
            {
                // Column 0 is fixed at 44 pixels, which leaves 8 pixels between the 36-pixel icon
                // and the text; column 1 takes all remaining width.
                var root = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitions
                    {
                        new ColumnDefinition(new GridLength(44, GridUnitType.Pixel)),
                        new ColumnDefinition(new GridLength(1, GridUnitType.Star))
                    }
                };

                var icon = new Image
                {
                    Width = 36,
                    Height = 36,
                    Stretch = Stretch.Uniform,
                    VerticalAlignment = VerticalAlignment.Top
                };
                Grid.SetColumn(icon, 0);
                // The raw ActiveSprite value passes through TypeIconConverter before it reaches
                // Source, unlike the reward sprites, which bind directly.
                icon.Bind(Image.SourceProperty, new Binding("ActiveSprite")
                {
                    Converter = TypeIconConverter.Instance
                });
                // A hidden icon still leaves column 0 at its fixed 44 pixels, so the names stay
                // aligned whether or not an NPC has a sprite.
                icon.Bind(Visual.IsVisibleProperty, new Binding("HasSprite"));
                root.Children.Add(icon);

                var details = new StackPanel { Spacing = 1 };
                Grid.SetColumn(details, 1);
                root.Children.Add(details);

                var nameText = new TextBlock { FontWeight = FontWeight.Bold };
                nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
                // The resource observable resolves ThemeTextBrush again whenever that resource
                // changes, so the text recolours without the tree being rebuilt.
                nameText.Bind(TextBlock.ForegroundProperty, nameText.GetResourceObservable("ThemeTextBrush"));
                details.Children.Add(nameText);

                var locationText = new TextBlock
                {
                    FontSize = 12,
                    Opacity = 0.85,
                    TextWrapping = TextWrapping.Wrap
                };
                locationText.Bind(TextBlock.TextProperty, new Binding("Location"));
                // A TextBlock with IsVisible false takes no space in the StackPanel, so an NPC
                // with no location leaves no gap under the name.
                locationText.Bind(Visual.IsVisibleProperty, new Binding("HasLocation"));
                locationText.Bind(TextBlock.ForegroundProperty, locationText.GetResourceObservable("ThemeTextBrush"));
                details.Children.Add(locationText);

                return root;
            }

            public static Panel BuildRewardItemsPanel()
            {
                // Tiles flow left to right and start a new row when the width runs out; each
                // 64-pixel tile with 3-pixel margins on both sides takes 70 pixels.
                return new WrapPanel();
            }

            public static Control BuildRewardItem()
            {
                // A fixed width of 64 keeps every tile the same size, so long names wrap inside
                // the tile instead of widening it.
                var root = new StackPanel
                {
                    Margin = new Thickness(3),
                    Width = 64
                };

                var sprite = new Image
                {
                    Width = 48,
                    Height = 48,
                    Stretch = Stretch.Uniform
                };
                sprite.Bind(Image.SourceProperty, new Binding("Sprite"));
                root.Children.Add(sprite);

                var nameText = new TextBlock
                {
                    FontSize = 10,
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                };
                nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
                nameText.Bind(TextBlock.ForegroundProperty, nameText.GetResourceObservable("ThemeTextBrush"));
                root.Children.Add(nameText);

                return root;
            }

            public static Panel BuildPokemonRewardsPanel()
            {
                // This returns a new panel on each call, so each grid gets its own instance; an
                // Avalonia control can have only one parent.
                return new WrapPanel();
            }

            /// <summary>
            /// Same tile layout as BuildRewardItem, used for the second grid, so both grids line up the
            /// same way.
            /// </summary>
            public static Control BuildPokemonReward()
            {
                var root = new StackPanel
                {
                    Margin = new Thickness(3),
                    Width = 64
                };

                var sprite = new Image
                {
                    Width = 48,
                    Height = 48,
                    Stretch = Stretch.Uniform
                };
                sprite.Bind(Image.SourceProperty, new Binding("Sprite"));
                root.Children.Add(sprite);

                var nameText = new TextBlock
                {
                    FontSize = 10,
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                };
                nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
                nameText.Bind(TextBlock.ForegroundProperty, nameText.GetResourceObservable("ThemeTextBrush"));
                root.Children.Add(nameText);

                return root;
            }
        }
    }
}
