using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.Management;
using SimpleSQL;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Inventory
{
    /// <summary>
    /// One row of SpecialAbilities. Its Ability text column is mapped to the Abilities enum through
    /// Lookup.
    /// </summary>
    public class SpecialAbility
    {
        #region Attributes

        // A Lookup table to assign strings with enums
        static public Dictionary<string, Abilities> Lookup = new Dictionary<string, Abilities>();

        // The id of the ability
        public int ID;

        // The Type of ability
        public Abilities Ability;

        // The Value of the ability
        public int Value;

        #endregion

        #region Methods

        /// <summary>
        /// Loads this item from the SQL query.
        /// </summary>
        /// <param name="row">SimpleSQL Row containing the data.</param>
        /// <exception cref="SQLException">The Lookup table does not contain the key</exception>
        public void LoadFromQuery( SimpleDataRow row )
        {
            // Lookup is built on the first load. Add throws on a repeated key, so it may only be
            // filled while empty.
            if ( SpecialAbility.Lookup.Count == 0 )
            {
                CreateLookup();
            }

            this.ID = DatabaseHelper.Get<int>( row, "SpecialAbilityID" );
            this.Value = DatabaseHelper.Get<int>( row, "Value" );

            // The dictionary compares keys case-sensitively, so the column text must match a key
            // exactly, e.g. "Push" and not "push". An unknown value throws SQLException, which
            // also ends GetAll.
            if ( !Lookup.ContainsKey( DatabaseHelper.Get<string>( row, "Ability" ) ) )
            {
                throw new SQLException( "Lookup table does not contain a key " + DatabaseHelper.Get<string>( row, "Ability" ) );
            }

            this.Ability = Lookup[DatabaseHelper.Get<string>( row, "Ability" )];
        }

        /// <summary>
        /// Creates the Lookup table.
        /// </summary>
        private static void CreateLookup()
        {
            //
            // Setting up the lookup table for SpecialAbilities
            //
            Lookup.Add( "Push", Abilities.Push );
            Lookup.Add( "Pull", Abilities.Pull );
            Lookup.Add( "Stun", Abilities.Stun );
            Lookup.Add( "Combination", Abilities.Combination );
            Lookup.Add( "Cooldown", Abilities.Cooldown );
            Lookup.Add( "Explosive", Abilities.Explosive );
            Lookup.Add( "BuiltInTrap", Abilities.BuiltInTrap );
            Lookup.Add( "Fork", Abilities.Fork );
            Lookup.Add( "MinDistance", Abilities.MinDistance );
            Lookup.Add( "Broad", Abilities.Broad );
            Lookup.Add( "Thin", Abilities.Thin );
            Lookup.Add( "Throw", Abilities.Throw );
            Lookup.Add( "Pain", Abilities.Pain );
        }

        /// <summary>
        /// Gets all the Ghost special abilities.
        /// </summary>
        /// <returns>List of all the special abilities of all the Ghosts.</returns>
        static public List<SpecialAbility> GetAll()
        {
            List<SpecialAbility> result = new List<SpecialAbility>();

            // Trap and Weapon look abilities up by ID in GameManager.Items.SpecialAbilities, so
            // that list must be loaded before any trap or weapon.
            SimpleDataTable qResult = GameManager.GameDb.QueryGeneric( "SELECT * FROM SpecialAbilities" );

            foreach ( SimpleDataRow row in qResult.rows )
            {
                SpecialAbility temp = new SpecialAbility();
                temp.LoadFromQuery( row );

                result.Add( temp );
            }

            return result;
        }

        #endregion

        #region Enums

        /// <summary>
        /// All the possible abilities of the ghosts.
        /// </summary>
        public enum Abilities
        {
            /// <summary>
            /// Only members with a Lookup entry can come from the database. Sucker and Shocker have
            /// none, so a row naming them throws.
            /// </summary>
            Push,           // Pushes the Ghosts away from the sensor.
            Pull,           // Pulls the Ghosts closer to the sensor.
            Combination,    // Shows Aura and extends the range of the pull/push effects.
            Stun,           // The sensor emits a frequency that stuns ghosts when activated.
            Cooldown,       // Resets the transmitters 60 second cooldown 4 seconds after its used.
            Fork,           // Pulls/pushes/rejects two random ghosts away from the transmitter.
            MinDistance,    // Repels ghosts from the transmitter the further they are away.
            Sucker,         // Pulls the ghost towards the center of the detector and stops the wheel.
            BuiltInTrap,    // Makes some transmitters also usable as traps
            Explosive,      // Lures ghosts into unfurnished rooms with tactical structures, effectively revealing all ghosts not currently hidden by objects in those rooms. 
            Throw,          // Teleporting ghosts out of the transmitters range
            Broad,          // broadens the transmitters range by three tiles instead of one for some ghosts
            Thin,           // narrows the transmitters area of effect by two tiles instead of one
            Shocker,        // Shocks ghosts for 3 seconds when the transmitter is placed on a ghosts preferred object.
            Pain,           // Ghosts will get injured over time if transmitter is placed near preferred objects
        }

        #endregion
    }

}
