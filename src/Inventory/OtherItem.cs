/*
 * Catalogue item for the miscellaneous kinds named in ItemType, loaded row by row from the
 * OtherItems table. LoadFromQuery fills the shared item fields plus Type, CarItem and Unique.
 * LoadEffects then builds the item's effects from the OtherItemsEffects rows with the same ID.
 * Clone produces a new OtherItem carrying the same values, with its own effect, constraint and
 * ability lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Interface;
using SimpleSQL;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Inventory
{
    public class OtherItem : BasicItem
    {
        public ItemType Type;
        public bool CarItem;
        public bool Unique; 

        public OtherItem()
        {
        }

        public void LoadFromQuery(SimpleDataRow row)
        {
			// ID must be set first because LoadEffects, called at the end, queries by it.
			ID = DatabaseHelper.Get<int>(row, "OtherItemID");
			Name = DatabaseHelper.Get<string>(row, "Name").FormatEx(GameManager.DefaultResources);
			Manufacturer = DatabaseHelper.Get<string>(row, "Manufacturer");
			// Enum.Parse needs the column text to match an ItemType member name with matching
			// case, and any other text throws.
			Type = (ItemType) Enum.Parse(typeof(ItemType), DatabaseHelper.Get<string>(row, "Type"));
			Phase = (GameManager.GamePhase) DatabaseHelper.Get<int>(row, "GamePhase");
			Weight = DatabaseHelper.Get<int>(row, "Weight");
			Price = DatabaseHelper.Get<int>(row, "Price");
			FlavorText = GameManager.Localization.GetString(DatabaseHelper.Get<string>(row, "FlavortextID"));
			SpriteName = DatabaseHelper.Get<string>(row, "SpriteName");
			// Only the value 1 counts as true; 0 or any other number gives false.
			CarItem = DatabaseHelper.Get<int>(row, "CarEquip") == 1;
			Unique = DatabaseHelper.Get<int>(row, "Unique") == 1;
            LoadEffects();
        }

        public override BasicItem Clone()
        {
            // ToList gives the clone new lists, but the effect, constraint and ability objects
            // inside them are shared with the original.
            return new OtherItem
            {
				Name = Name.ToString(System.Globalization.CultureInfo.InvariantCulture),
				Manufacturer = Manufacturer.ToString(System.Globalization.CultureInfo.InvariantCulture),
				BoughtRecently = BoughtRecently,
                Effects = Effects.ToList(),
                Constraints = Constraints.ToList(),
				FlavorText = FlavorText.ToString(System.Globalization.CultureInfo.InvariantCulture),
                ID = ID,
                Phase = Phase,
                Price = Price,
                SpecialAbilities = SpecialAbilities.ToList(),
				SpriteName = SpriteName.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Weight = Weight,
                Type = Type,
                CarItem = CarItem,
                Unique = Unique
            };
        }

        public static List<OtherItem> GetAll()
        {
            var result = new List<OtherItem>();
            var dataTable = GameManager.GameDb.QueryGeneric("SELECT * FROM OtherItems");

            foreach (var row in dataTable.rows)
            {
                var otherItem = new OtherItem();
                otherItem.LoadFromQuery(row);
                result.Add(otherItem);
            }

            return result;
        }

        private void LoadEffects()
        {
            // The ? placeholder is bound to this item's ID.
            var dataTable = GameManager.GameDb.QueryGeneric("SELECT * FROM OtherItemsEffects WHERE OtherItemID = ?",
                ID);
            
            foreach (var row in dataTable.rows)
            {
                // Each row's EffectID, ParamS and ParamI are passed to BaseEffect.CreateByID, and
                // the result is appended to Effects.
                Effects.Add(BaseEffect.CreateByID(DatabaseHelper.Get<int>(row,
                        "EffectID"),
                        DatabaseHelper.Get<string>(row,
                        "ParamS"),
                        DatabaseHelper.Get<int>(row,
                        "ParamI")));
            }
        }

        public enum ItemType
        {
            Suit,
            Glasses,
            Siren,
            SpaceUpgrade,
            Ectomotor
        }
    }
}
