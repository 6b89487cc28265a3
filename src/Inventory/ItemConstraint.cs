/*
 * Loads item requirements from the Constraints table, each row giving an ID, a minimum value and a
 * hunter profile stat. GetAll reads every row through LoadFromQuery, which translates the row's
 * two-letter stat code into a HunterProfile.ProfileValue.
 */
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Management;
using SimpleSQL;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Inventory
{
    public class ItemConstraint
    {
        public HunterProfile.ProfileValue ProfileValue;
        public int MinValue;
        public int ID;

        public ItemConstraint()
        {
        }

        public void LoadFromQuery(SimpleDataRow row)
        {
            ID = DatabaseHelper.Get<int>(row, "ConstraintID");
            MinValue = DatabaseHelper.Get<int>(row, "Value");

            // ST, CO, IT, AI and MO map to strength, constitution, intelligence, aim and moral.
            // Any other code throws ArgumentOutOfRangeException, which ends GetAll without
            // returning a list.
            switch (DatabaseHelper.Get<string>(row, "ProfileValue"))
            {
                case "ST":
                    ProfileValue = HunterProfile.ProfileValue.Strength;
                    break;
                case "CO":
                    ProfileValue = HunterProfile.ProfileValue.Constitution;
                    break;
                case "IT":
                    ProfileValue = HunterProfile.ProfileValue.Intelligence;
                    break;
                case "AI":
                    ProfileValue = HunterProfile.ProfileValue.Aim;
                    break;
                case "MO":
                    ProfileValue = HunterProfile.ProfileValue.Moral;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static List<ItemConstraint> GetAll()
        {
            var result = new List<ItemConstraint>();
            // Returns an empty list when the table has no rows.
            var dataTable = GameManager.GameDb.QueryGeneric("SELECT * FROM Constraints");

            foreach (var row in dataTable.rows)
            {
                var itemConstraint = new ItemConstraint();
                itemConstraint.LoadFromQuery(row);
                result.Add(itemConstraint);
            }

            return result;
        }
    }
}
