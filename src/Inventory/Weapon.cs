using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.Interface;
using SimpleSQL;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Inventory
{
    /// <summary>
    /// An item loaded from the Weapons table, with constraints from WeaponConstraints and abilities
    /// from WeaponAbilities. remainingCooldown is runtime state and is not part of the row.
    /// </summary>
    public class Weapon : BasicItem
    {
        #region Attributes

        // The type of the Transmitter (Shotgun, Bazooka, etc.)
        public string WeaponType;

        // The range of the Transmitter.
        public int Range;

        // The precision of the Transmitter (how wide the field of effect is.)
        public int Precision;

        // The energy needed to activate this transmitter.
        public int RequiredEnergy;

        // How many battery slots are available in the Transmitter. (e.g. 2 - means 2 single batteries can be inserted)
        public int BatterySlots;

        // Damage multiplicator for ghosts
        public int DamageGhosts;

        // Damage multiplicator for furniture
        public int DamageFurniture;

        // Remaining cooldown in seconds.
        public int remainingCooldown;

        #endregion

        #region Constructors

        public Weapon() { }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the Item from a SimpleSQL Query.
        /// </summary>
        /// <param name="row">The row of the query.</param>
        public void LoadFromQuery( SimpleDataRow row )
        {
            // ID must be set first because LoadConstraints and LoadSpecialAbilities query by
            // this.ID.
            this.ID                     = DatabaseHelper.Get<int>( row, "WeaponID" );
            this.Name                   = DatabaseHelper.Get<string>( row, "Name" );
            this.Manufacturer           = DatabaseHelper.Get<string>( row, "Manufacturer" );
            // WeaponType holds the localized text, while the row only gives its key.
            this.WeaponType             = GameManager.Localization.GetString( DatabaseHelper.Get<string>( row, "WeaponType" ) );
            this.Price                  = DatabaseHelper.Get<int>( row, "Price" );
            this.Phase                  = (GameManager.GamePhase)DatabaseHelper.Get<int>( row, "GamePhase" );
            this.Weight                 = DatabaseHelper.Get<int>( row, "Weight" );
            this.FlavorText             = GameManager.Localization.GetString( DatabaseHelper.Get<string>( row, "FlavortextID" ) );
            this.Range                  = DatabaseHelper.Get<int>( row, "Range" );
            this.Precision              = DatabaseHelper.Get<int>( row, "Precision" );
            this.RequiredEnergy         = DatabaseHelper.Get<int>( row, "RequiredEnergy" );
            this.BatterySlots           = DatabaseHelper.Get<int>( row, "BatterySlots" );
            this.DamageGhosts           = DatabaseHelper.Get<int>( row, "DamageGhosts" );
            this.DamageFurniture        = DatabaseHelper.Get<int>( row, "DamageFurniture" );
            this.SpriteName             = DatabaseHelper.Get<string>( row, "SpriteName" );

            // remainingCooldown is never set here, so a loaded weapon starts with 0.
            this.LoadConstraints();
            this.LoadSpecialAbilities();
        }

        /// <summary>
        /// Clone method for game data items.
        /// </summary>
        /// <returns>BasicItem: copy of the item.</returns>
        public override BasicItem Clone()
        {
            // The lists are new copies with shared elements. remainingCooldown is copied as well,
            // so a clone taken mid-cooldown keeps the remaining seconds.
            return new Weapon()
            {
                Name = this.Name.ToString(),
                Manufacturer = this.Manufacturer.ToString(),
                BoughtRecently = this.BoughtRecently,
                Effects = this.Effects.ToList<BaseEffect>(),
                Constraints = this.Constraints.ToList<ItemConstraint>(),
                FlavorText = this.FlavorText.ToString(),
                ID = this.ID,
                Phase = this.Phase,
                Price = this.Price,
                SpecialAbilities = this.SpecialAbilities.ToList<SpecialAbility>(),
                SpriteName = this.SpriteName.ToString(),
                Weight = this.Weight,
                WeaponType = this.WeaponType,
                Range = this.Range,
                Precision = this.Precision,
                RequiredEnergy = this.RequiredEnergy,
                BatterySlots = this.BatterySlots,
                DamageGhosts = this.DamageGhosts,
                DamageFurniture = this.DamageFurniture,
                remainingCooldown = this.remainingCooldown
            };
        }

        /// <summary>
        /// Loads the Special Abilities of this Item into the Items' SpecialAbilities List.
        /// </summary>
        private void LoadSpecialAbilities()
        {
            SimpleDataTable result = GameManager.GameDb.QueryGeneric( "SELECT * FROM WeaponAbilities WHERE WeaponID = ?", this.ID );

            foreach ( SimpleDataRow row in result.rows )
            {
                // An ability ID missing from GameManager.Items.SpecialAbilities makes [0] throw,
                // so that list must be loaded before weapons.
                this.SpecialAbilities.Add( GameManager.Items.SpecialAbilities.Where( p => p.ID == DatabaseHelper.Get<int>( row, "SpecialAbilityID" ) ).ToList()[0] );
            }
        }

        /// <summary>
        /// Loads the Constraints of this Item into the Items' Constraints List.
        /// </summary>
        private void LoadConstraints()
        {
            SimpleDataTable result = GameManager.GameDb.QueryGeneric( "SELECT * FROM WeaponConstraints WHERE WeaponID = ?", this.ID );
        
            foreach ( SimpleDataRow row in result.rows )
            {
                // Constraint IDs must exist in GameManager.Items.Constraints or [0] throws.
                // Duplicate IDs resolve to the first match.
                this.Constraints.Add( GameManager.Items.Constraints.Where(p => p.ID == DatabaseHelper.Get<int>( row, "ConstraintID" )).ToList()[0] );
            }
        }

        /// <summary>
        /// Returns all Weapons from the database.
        /// </summary>
        /// <returns>List<Weapon>: All Weapons.</returns>
        static public List<Weapon> GetAll()
        {
            List<Weapon> result = new List<Weapon>();

            // Each weapon row triggers two more queries, one for constraints and one for
            // abilities.
            SimpleDataTable qResult = GameManager.GameDb.QueryGeneric( "SELECT * FROM Weapons" );

            foreach ( SimpleDataRow row in qResult.rows )
            {
                Weapon temp = new Weapon();

                temp.LoadFromQuery( row );

                result.Add( temp );
            }

            return result;
        }

        #endregion
    }
}
