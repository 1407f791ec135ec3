using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// A ComboBox whose Theme template keeps its drop-down (PART_Popup) and its items
    /// (ComboItemsPresenter) in the template of the nested main part (PlaceHolder), not in its own.
    /// </summary>
    public class NpComboBox : ComboBox
    {
        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            if (e.NameScope.Find<TemplatedControl>("PlaceHolder") is not TemplatedControl mainPart)
            {
                base.OnApplyTemplate(e);
                return;
            }

            // The ComboBox takes its popup from the main part's template once that is applied.
            mainPart.TemplateApplied += (_, mainPartApplied) =>
            {
                base.OnApplyTemplate(mainPartApplied);

                // An ItemsPresenter lists the items of the ItemsControl that is its templated
                // parent; in the nested template that is the main part, so it is handed to this box.
                if (mainPartApplied.NameScope.Find<ItemsPresenter>("ComboItemsPresenter") is ItemsPresenter itemsPresenter)
                {
                    typeof(StyledElement).GetProperty(nameof(TemplatedParent)).SetValue(itemsPresenter, this);
                }
            };
        }
    }
}
