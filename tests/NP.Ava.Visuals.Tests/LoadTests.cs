/*
 * Shows one instance of each styled control inside a PlainCustomWindow and checks that each got a
 * template. The check is that each control has visual children and that the window has its
 * PART_HeaderControl.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using NP.Ava.Visuals.Controls;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class LoadTests
    {
        [AvaloniaFact]
        public void EveryStyledControlGetsItsTemplate()
        {
            // Classes and property values pick the style or template variant; a control with the
            // wrong class would get no template and fail the check below.
            var controls = new TemplatedControl[]
            {
                new Button { Classes = { "Theme_WithIconHorizontal" } },
                new Button { Classes = { "IconButton" } },
                new NpToggleButton(),
                new LabeledControl(),
                new NpComboBox { Classes = { "Theme" } },
                new ActionIndicator { Classes = { "RoundIndicator" }, IsOn = true },
                new PieSegment { OuterRadius = 10 },
                new DataGrid { Classes = { "WithColumnFilters" } }
            };
            var panel = new StackPanel();
            panel.Children.AddRange(controls);
            var window = new CustomWindow { Classes = { "PlainCustomWindow" }, Content = panel };

            window.Show();

            Assert.Contains(window.GetVisualDescendants(), visual => visual.Name == "PART_HeaderControl");
            // A control whose template was not applied has no visual children, so NotEmpty fails
            // for it.
            Assert.All(controls, control => Assert.NotEmpty(control.GetVisualChildren()));
        }
    }
}
