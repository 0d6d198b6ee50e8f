/*
 * Derives an item tile's flags from the item's details: unit text and colour, the guarantee,
 * quantity-break and complement marks, and five tappable button models built once in the
 * constructor. Each button's visibility needs the owning cell's AllowActionFlags as well as its
 * own condition. Each button's command checks AllowActionFlags again at tap time before handing
 * the item and button to the caller's callback. Refresh recomputes the text and visibility of the
 * four listed action flags; the owner calls it when AllowActionFlags changes or the item was
 * edited. With no details loaded, every Show property reads false and every caption reads empty.
 */
using System;
using System.Collections.Generic;
using Shared.Controls.Buttons;
using Shared.Ordering.Elements;
using Shared.Resources;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Items
{
    /// <summary>
    /// The flags of an item tile: its unit of measure, the guarantee, quantity-break and
    /// complement marks, and the action flags (history, prebook, components, substitute) whose tap
    /// opens what they stand for.
    /// </summary>
    public class ItemFlagModel
    {
        private Item item;
        private ItemViewCellModel owner;

        public ItemFlagModel(ItemViewCellModel owner, Item item, Action<Item, TileFlagButtonModel> onFlagClicked)
        {
            this.owner = owner;
            this.item = item;

            HistoryModel = createAction("history", () => ShowHistory, () => HistoryText, onFlagClicked);
            PrebookModel = createAction("prebook", () => ShowPrebook, () => PrebookText, onFlagClicked);
            ComponentModel = createAction("component", () => ShowComponent, () => ComponentText, onFlagClicked);
            SubstituteModel = createAction("substitute", () => ShowSubstitute, () => SubstituteText, onFlagClicked);
            // The image flag is built the same way but is left out of FlagModels, so it reaches
            // the tile only through the command the owner takes from it; its text is always empty.
            ImageModel = createAction("image", () => item.Details != null && item.Details.ImageExists, () => "", onFlagClicked);

            FlagModels = new List<TileFlagButtonModel> { HistoryModel, PrebookModel, ComponentModel, SubstituteModel };
        }

        /// <summary>
        /// Text and visibility are evaluated once here and change afterwards only through Refresh;
        /// the command closes over this model, so the callback receives the same instance that
        /// Refresh updates.
        /// </summary>
        private TileFlagButtonModel createAction(string action, Func<bool> visible, Func<string> text, Action<Item, TileFlagButtonModel> onFlagClicked)
        {
            var model = new TileFlagButtonModel();
            model.Action = action;
            model.Text = text();
            model.IsVisible = owner.AllowActionFlags && visible();
            model.Command = new Command(() =>
            {
                // Checked again at tap time, since AllowActionFlags can be switched off after the
                // button was made visible.
                if (owner.AllowActionFlags)
                {
                    onFlagClicked?.Invoke(item, model);
                }
            });
            return model;
        }

        internal TileFlagButtonModel HistoryModel { get; private set; }
        internal TileFlagButtonModel PrebookModel { get; private set; }
        internal TileFlagButtonModel ComponentModel { get; private set; }
        internal TileFlagButtonModel SubstituteModel { get; private set; }
        internal TileFlagButtonModel ImageModel { get; private set; }

        /// <summary>
        /// The action flags in tile order; a hidden one takes no room.
        /// </summary>
        public List<TileFlagButtonModel> FlagModels { get; private set; }

        /// <summary>
        /// Re-reads the action flags after the item or AllowActionFlags changed.
        /// </summary>
        internal void Refresh()
        {
            HistoryModel.IsVisible = owner.AllowActionFlags && ShowHistory;
            HistoryModel.Text = HistoryText;
            PrebookModel.IsVisible = owner.AllowActionFlags && ShowPrebook;
            PrebookModel.Text = PrebookText;
            ComponentModel.IsVisible = owner.AllowActionFlags && ShowComponent;
            ComponentModel.Text = ComponentText;
            SubstituteModel.IsVisible = owner.AllowActionFlags && ShowSubstitute;
            SubstituteModel.Text = SubstituteText;
        }

        /// <summary>
        /// Units are numbered from 1, so zero or a negative unit hides the unit flag.
        /// </summary>
        public bool ShowUnit => item.Details != null && item.UOM > 0;

        /// <summary>
        /// More than one unit can be ordered, so the unit flag switches between them.
        /// </summary>
        public bool HasUOMs
        {
            get
            {
                if (item.Details == null)
                {
                    return false;
                }

                // Counts the allowed units: units 1 and 3 allowed gives 2, so the flag can switch;
                // one or none gives false.
                int count = 0;
                if (item.Details.AllowedUOM1) count++;
                if (item.Details.AllowedUOM2) count++;
                if (item.Details.AllowedUOM3) count++;
                return count > 1;
            }
        }

        public string UnitText
        {
            get
            {
                if (!ShowUnit)
                {
                    return "";
                }

                // Unit 1 and any value other than 2 or 3 show the first unit's name.
                switch (item.UOM)
                {
                    case 2: return item.Details.UOM2;
                    case 3: return item.Details.UOM3;
                    default: return item.Details.UOM1;
                }
            }
        }

        /// <summary>
        /// The colour of the chosen unit; any unit other than 2 or 3 gets the first unit's colour.
        /// </summary>
        public Color UnitColor
        {
            get
            {
                switch (item.UOM)
                {
                    case 2: return ResourceContainer.Get<Color>("colorUom2");
                    case 3: return ResourceContainer.Get<Color>("colorUom3");
                    default: return ResourceContainer.Get<Color>("colorUom1");
                }
            }
        }

        /// <summary>
        /// The same colour lightened by 0.2 luminosity, used behind the unit text.
        /// </summary>
        public Color UnitBackColor => UnitColor.AddLuminosity(0.2);

        public bool ShowGuarantee => item.Details != null && item.Details.Guaranteed;

        public bool ShowQuantityBreak => item.Details != null && item.Details.QuantityBreakList.Count > 0;

        public bool ShowComplement => item.Details != null && item.Details.ComplementList.Count > 0;

        public bool ShowHistory => item.Details != null && item.Details.HistoryList.Count > 0;

        /// <summary>
        /// The configured history caption with the last quantity, e.g. "HIST 12".
        /// </summary>
        public string HistoryText => ShowHistory ? (ResourceContainer.Get<string>("historyText") + " " + item.Details.HistoryList[0].Qty).Trim() : "";

        public bool ShowPrebook => item.Details != null && item.Details.ForceOutList.Count > 0;

        /// <summary>
        /// Uses the first prebook entry's quantity; Trim removes the joining space when the caption
        /// resource is blank.
        /// </summary>
        public string PrebookText => ShowPrebook ? (ResourceContainer.Get<string>("prebookText") + " " + item.Details.ForceOutList[0].Qty).Trim() : "";

        public bool ShowComponent => item.Details != null && item.Details.HasComponents;

        /// <summary>
        /// Shows the number of components rather than a quantity: three components read as the
        /// caption followed by 3.
        /// </summary>
        public string ComponentText => ShowComponent ? (ResourceContainer.Get<string>("componentText") + " " + item.Details.ComponentList.Count).Trim() : "";

        public bool ShowSubstitute => item.Details != null && item.Details.HasSubstitute;

        /// <summary>
        /// Unlike the other captions this one is fixed text, not read from resources.
        /// </summary>
        public string SubstituteText => ShowSubstitute ? "SUB " + item.Details.Substitute : "";
    }
}
