/*
 * Headless tests for the icon-button themes, LabeledControl, NpComboBox, ActionIndicator, the
 * theme style resources and AutoGrid. Most tests place a control in a 400×300 window through
 * `Show` so its template and layout run, then query the visual tree for parts and compare their
 * bounds. The combo box test drives real pointer clicks through the `WindowInput.Click` extension,
 * which also runs pending dispatcher jobs. The AutoGrid test needs no window, because its row and
 * column definitions follow property changes directly.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Headless.XUnit;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;
using CompiledAvaloniaXaml;
using NP.Ava.Visuals.Controls;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class ThemeStyleTests
    {
        private static Window Show(Control content)
        {
            var window = new Window { Width = 400, Height = 300, Content = content };
            window.Show();
            return window;
        }

        /// <summary>
        /// The triangle geometry is 10 units high, so with FontSize 20 an icon height of exactly 20
        /// shows it is scaled to the font rather than drawn at its own size.
        /// </summary>
        private static Button ShowButtonWithIcon(string iconClass)
        {
            var button = new Button { Classes = { iconClass }, FontSize = 20 };
            button.SetValue(AttachedProperties.TextProperty, "Next");
            button.SetValue(AttachedProperties.IconDataProperty, StreamGeometry.Parse("M0,0 L10,5 L0,10 Z"));
            Show(button);
            return button;
        }

        [AvaloniaFact]
        public void HorizontalIconFollowsTheTextAsHighAsTheFont()
        {
            Button button = ShowButtonWithIcon("Theme_WithIconHorizontal");
            TextBlock text = button.GetVisualDescendants().OfType<TextBlock>().Single();
            Path icon = button.GetVisualDescendants().OfType<Path>().Single();

            Assert.Equal("Next", text.Text);
            Assert.Equal(1, Grid.GetColumn(icon));
            Assert.True(icon.Bounds.Left >= text.Bounds.Right);
            Assert.Equal(20, icon.Bounds.Height);
            // Only the icon class is set on the button, so this asserts that the icon style also
            // brings in the "Theme" class.
            Assert.Contains("Theme", button.Classes);
        }

        [AvaloniaFact]
        public void VerticalIconStandsUnderTheText()
        {
            Button button = ShowButtonWithIcon("Theme_WithIconVertical");
            TextBlock text = button.GetVisualDescendants().OfType<TextBlock>().Single();
            Path icon = button.GetVisualDescendants().OfType<Path>().Single();

            Assert.Equal(1, Grid.GetRow(icon));
            Assert.True(icon.Bounds.Top >= text.Bounds.Bottom);
        }

        [AvaloniaFact]
        public void LabeledControlShowsItsLabelAboveTheControl()
        {
            var labeled = new LabeledControl
            {
                Text = "Name",
                ContainedControlTemplate = new FuncControlTemplate((_, _) => new TextBox { Width = 100 })
            };
            Show(labeled);

            // `First` with a text filter picks the label out of any other TextBlocks in the tree.
            TextBlock label = labeled.GetVisualDescendants().OfType<TextBlock>().First(textBlock => textBlock.Text == "Name");
            TextBox textBox = labeled.GetVisualDescendants().OfType<TextBox>().Single();

            // Both points are translated into the labeled control's coordinates: the TextBox's top
            // must be at or below the label's bottom edge.
            Assert.True(textBox.TranslatePoint(default, labeled).Value.Y >= label.TranslatePoint(new Point(0, label.Bounds.Height), labeled).Value.Y);
        }

        [AvaloniaFact]
        public void ComboBoxClickSelectsAnItemAndCloses()
        {
            var comboBox = new NpComboBox { Classes = { "Theme" }, Width = 120, ItemsSource = new[] { "One", "Two", "Three" }, SelectedIndex = 0 };
            Window window = Show(comboBox);

            // (60,13) lands near the middle of the 120-wide box. `Click` runs dispatcher jobs, so
            // the drop-down is open before the assertion.
            window.Click(comboBox, new Point(60, 13));
            Assert.True(comboBox.IsDropDownOpen);
            // The popup's child lives in a separate popup root, so the items are found by
            // searching below `Popup.Child` rather than below the combo box.
            ComboBoxItem[] items = comboBox.GetVisualDescendants().OfType<Popup>().Single().Child
                .GetVisualDescendants().OfType<ComboBoxItem>().ToArray();
            Assert.Equal(new object[] { "One", "Two", "Three" }, items.Select(item => item.Content));

            // `items[2]` holds "Three", so the selection and the text shown in the closed box must
            // both become "Three".
            window.Click(items[2], new Point(5, 5));

            Assert.Equal("Three", comboBox.SelectedItem);
            Assert.False(comboBox.IsDropDownOpen);
            Assert.Contains(comboBox.GetVisualDescendants().OfType<TextBlock>(), textBlock => textBlock.Text == "Three");
        }

        [AvaloniaFact]
        public void RoundIndicatorIsAThreeQuarterRingShownOnlyWhileOn()
        {
            var indicator = new ActionIndicator { Classes = { "RoundIndicator" }, IsOn = true };
            Show(indicator);
            Arc ring = indicator.GetVisualDescendants().OfType<Arc>().Single();

            Assert.True(indicator.IsVisible);
            // A sweep of 270 degrees is three quarters of a full circle.
            Assert.Equal(270, ring.SweepAngle);
            Assert.Equal(5, ring.StrokeThickness);

            indicator.IsOn = false;

            // Turning `IsOn` off hides the whole indicator, not just the ring.
            Assert.False(indicator.IsVisible);
        }

        [AvaloniaFact]
        public void ThemeStylesHoldTheColorsBesideTheIconsAndBrushes()
        {
            var styles = new Styles();
            CompiledStyles.PopulateThemeStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), styles);

            // No theme variant is passed; the colour is expected alongside the icons and brushes
            // in the one Styles.
            Assert.True(styles.TryGetResource("WindowBgColor", null, out object color));
            Assert.Equal(Colors.White, color);
            Assert.True(styles.TryGetResource("CheckMark", null, out _));
            Assert.True(styles.TryGetResource("AccentBrush", null, out _));
        }

        [AvaloniaFact]
        public void AutoGridMakesItsCellsFromTheChildrenAndTheSizes()
        {
            var first = new Border();
            var second = new Border();
            second.SetValue(AutoGrid.RowProperty, 2);
            second.SetValue(AutoGrid.ColumnProperty, 1);
            // RowsHeights gives two rows (star and 40 pixels). Row 2 of `second` needs a third
            // row, which is expected as Auto, and column 1 needs two columns. The attached Row and
            // Column values are copied into Grid.Row and Grid.Column.
            var grid = new AutoGrid { RowsHeights = "*,40", Children = { first, second } };

            Assert.Equal(new[] { GridUnitType.Star, GridUnitType.Pixel, GridUnitType.Auto }, grid.RowDefinitions.Select(row => row.Height.GridUnitType));
            Assert.Equal(2, grid.ColumnDefinitions.Count);
            Assert.Equal((2, 1), (Grid.GetRow(second), Grid.GetColumn(second)));

            // With both children in row 0, only one row is expected: the row count follows the
            // highest used row, not the length of RowsHeights.
            second.SetValue(AutoGrid.RowProperty, 0);

            Assert.Single(grid.RowDefinitions);
        }
    }
}
