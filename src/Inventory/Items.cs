/*
 * Holds the game's item catalogues as lists: special abilities, constraints, weapons, traps,
 * sensors and other items.
 */
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Inventory
{
    public class Items
    {
        public List<SpecialAbility> SpecialAbilities;
        public List<ItemConstraint> Constraints;
        public List<Weapon> Weapons;
        public List<Trap> Traps;
        public List<Sensor> Sensors;
        public List<OtherItem> OtherItems;

        public Items()
        {
        }

        /// <summary>
        /// Retrieve all items from the database.
        /// </summary>
        public void Init()
        {
            // All lists stay null until Init runs; each is then reassigned from its type's GetAll,
            // so a second call replaces the lists.
            SpecialAbilities = SpecialAbility.GetAll();
            Constraints = ItemConstraint.GetAll();
            Weapons = Weapon.GetAll();
            Traps = Trap.GetAll();
            Sensors = Sensor.GetAll();
            OtherItems = OtherItem.GetAll();
        }
    }
}
