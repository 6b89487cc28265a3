/*
 * Builds Sensor items from rows of the Sensors table and attaches each sensor's constraints from
 * the SensorConstraints table. GetAll creates one Sensor per row and calls LoadFromQuery, which
 * copies the columns and then calls LoadConstraints. LoadConstraints resolves each ConstraintID
 * against GameManager.Items.Constraints, so that shared list must be filled before any sensor
 * loads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SimpleSQL;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using Selnotor.Ghostcontrol.Interface;

namespace Selnotor.Ghostcontrol.Inventory
{
    public class Sensor : BasicItem
    {
        #region Attributes

        // Effect {SensorEffect}
        public int EffectID;
        #endregion

        #region Constructors

        public Sensor() { }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the Item from a SimpleSQL Query.
        /// </summary>
        /// <param name="row">The row of the query.</param>
        public void LoadFromQuery( SimpleDataRow row )
        {
            this.ID                     = DatabaseHelper.Get<int>( row, "SensorID" );
            this.EffectID               = DatabaseHelper.Get<int>( row, "Effect" );
            this.Name                   = DatabaseHelper.Get<string>( row, "Name" );
            this.Manufacturer           = DatabaseHelper.Get<string>( row, "Manufacturer" );
            this.Price                  = DatabaseHelper.Get<int>( row, "Price" );
            // The stored integer is cast straight to GamePhase, and C# does not check that the
            // value is a defined member.
            this.Phase                  = (GameManager.GamePhase)DatabaseHelper.Get<int>( row, "GamePhase" );
            this.Weight                 = DatabaseHelper.Get<int>( row, "Weight" );
            // The column holds a localization key, so FlavorText stores the text that GetString
            // returns at load time.
            this.FlavorText             = GameManager.Localization.GetString( DatabaseHelper.Get<string>( row, "FlavortextID" ) );
            this.SpriteName             = DatabaseHelper.Get<string>( row, "SpriteName" );

            // This call must come after ID is set, because the constraint query filters on
            // this.ID.
            this.LoadConstraints();
        }

        /// <summary>
        /// The new Effects, Constraints and SpecialAbilities lists are separate from this item's
        /// lists, but they hold the same element objects.
        /// </summary>
        public override BasicItem Clone()
        {
            return new Sensor()
            {
                Name           = this.Name.ToString(),
                Manufacturer   = this.Manufacturer.ToString(),
                BoughtRecently = this.BoughtRecently,
                Effects        = this.Effects.ToList<BaseEffect>(),
                Constraints    = this.Constraints.ToList<ItemConstraint>(),
                FlavorText     = this.FlavorText.ToString(),
                ID             = this.ID,
                Phase          = this.Phase,
                Price          = this.Price,
                SpecialAbilities = this.SpecialAbilities.ToList<SpecialAbility>(),
                SpriteName     = this.SpriteName.ToString(),
                Weight         = this.Weight,
                EffectID        = this.EffectID
            };
        }

        /// <summary>
        /// Loads the Constraints of this Item into the Items' Constraints List.
        /// </summary>
        private void LoadConstraints()
        {
            SimpleDataTable result = GameManager.GameDb.QueryGeneric( "SELECT * FROM SensorConstraints WHERE SensorID = ?", this.ID );
        
            foreach ( SimpleDataRow row in result.rows )
            {
                // If no loaded constraint has this ID, indexing the empty list throws
                // ArgumentOutOfRangeException. If several have it, the first match is used.
                this.Constraints.Add( GameManager.Items.Constraints.Where(p => p.ID == DatabaseHelper.Get<int>( row, "ConstraintID" )).ToList()[0] );
            }
        }

        /// <summary>
        /// Returns all Sensors from the database.
        /// </summary>
        /// <returns>List<Sensor>: All Sensors.</returns>
        static public List<Sensor> GetAll()
        {
            List<Sensor> result = new List<Sensor>();

            SimpleDataTable qResult = GameManager.GameDb.QueryGeneric( "SELECT * FROM Sensors" );

            // An empty Sensors table leaves the loop unrun, and an empty list is returned.
            foreach ( SimpleDataRow row in qResult.rows )
            {
                Sensor temp = new Sensor();

                temp.LoadFromQuery( row );

                result.Add( temp );
            }

            return result;
        }

        #endregion
    }
}
