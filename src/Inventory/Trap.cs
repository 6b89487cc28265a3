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
    /// An item loaded from the Traps table, with constraints from TrapConstraints and abilities
    /// from TrapAbilities. Capacity, the ghost count and the collected ectoplasma together form its
    /// per-level state.
    /// </summary>
    public class Trap : BasicItem
    {
        #region Attributes

        // Maximum ectoplasma a ghost can reach when its locked in the Trap
        //      This value is also like a treshold that couldn't be exceeded.
        public int MaxGhostEP;

        // The maximum amount of ghosts the trap can capture
        public int Capacity;

        // The current amount of ghosts in the trap
        public int CurrentAmountGhostsInside;

        // The ectoplasma that has been collected from the ghosts
        public int collectedEctopoints;

        // The energy needed to activate this trap
        public int RequiredEnergy;

        // Multiplier for catching the ghosts.
        public int CatchChance;

        // The type of the trap
        public string TrapType;

        #endregion

        #region Constructors

        public Trap() { }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether the trap has no more space for any additional ghosts.
        /// Returns ( Capacity - CurrentAmountGhostsInside <= 0 )
        /// </summary>
        public bool IsFull
        {
            get
            {
                // Capacity 3 with 3 ghosts inside gives 0, so the trap is full. More ghosts than
                // capacity also counts as full, and a Capacity of 0 or less is always full.
                return (this.Capacity - this.CurrentAmountGhostsInside) <= 0;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the Item from a SimpleSQL Query.
        /// </summary>
        /// <param name="row">The row of the query.</param>
        public void LoadFromQuery( SimpleDataRow row )
        {
            // ID must be set first because both loaders at the end query by this.ID.
            this.ID                     = DatabaseHelper.Get<int>( row, "TrapID" );
            this.Name                   = DatabaseHelper.Get<string>( row, "Name" );
            this.Manufacturer           = DatabaseHelper.Get<string>( row, "Manufacturer" );
            this.Price                  = DatabaseHelper.Get<int>( row, "Price" );
            this.Phase                  = (GameManager.GamePhase)DatabaseHelper.Get<int>( row, "GamePhase" );
            this.Weight                 = DatabaseHelper.Get<int>( row, "Weight" );
            this.FlavorText             = GameManager.Localization.GetString( DatabaseHelper.Get<string>( row, "FlavortextID" ) );
            this.MaxGhostEP             = DatabaseHelper.Get<int>( row, "MaxGhostEP" );
            this.Capacity               = DatabaseHelper.Get<int>( row, "Capacity" );
            this.RequiredEnergy         = DatabaseHelper.Get<int>( row, "RequiredEnergy" );
            this.CatchChance            = DatabaseHelper.Get<int>( row, "CatchChance" );
            this.SpriteName             = DatabaseHelper.Get<string>( row, "SpriteName" );
            // TrapType keeps the localized text, not the key from the column.
            this.TrapType               = GameManager.Localization.GetString( DatabaseHelper.Get<string>( row, "TrapType" ) );

            // CurrentAmountGhostsInside and collectedEctopoints are not read from the row, so a
            // newly loaded trap starts at 0 for both.
            this.LoadConstraints();
            this.LoadSpecialAbilities();
        }

        /// <summary>
        /// Clone method for game data items.
        /// </summary>
        /// <param name="item"> The trap from which the data is taken. </param>
        /// <returns>nothing</returns>
        public void becomeAClone(Trap item)
        {
            this.MaxGhostEP                    = item.MaxGhostEP;
            this.Capacity                      = item.Capacity;
            this.CurrentAmountGhostsInside     = item.CurrentAmountGhostsInside;
            this.collectedEctopoints           = item.collectedEctopoints;
            this.RequiredEnergy                = item.RequiredEnergy;
            this.CatchChance                   = item.CatchChance;
            this.TrapType                      = item.TrapType;
            this.Name                          = item.Name;
            this.Manufacturer                  = item.Manufacturer;
            this.Price                         = item.Price;
            this.Weight                        = item.Weight;
            this.FlavorText                    = item.FlavorText;
            this.SpriteName                    = item.SpriteName;
            this.ID                            = item.ID;
            this.BoughtRecently                = item.BoughtRecently;
            // Constraints and Effects become the same list objects as in item, so adding to one
            // shows in the other. SpecialAbilities gets its own list holding the same ability
            // objects.
            this.Constraints = item.Constraints;
            this.SpecialAbilities = new List<SpecialAbility>();
            foreach (SpecialAbility SIVal in item.SpecialAbilities)
            {
                this.SpecialAbilities.Add(SIVal);
            }
            this.Effects = item.Effects;
        }

        /// <summary>
        /// Clone method for game data items.
        /// </summary>
        /// <returns>BasicItem: copy of the item.</returns>
        public override BasicItem Clone()
        {
            // Every list here is a new copy, though its elements stay shared. The ghost count and
            // collectedEctopoints are copied too, so a clone of a used trap carries that level
            // state until Reset is called.
            return new Trap()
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
                MaxGhostEP = this.MaxGhostEP,
                Capacity = this.Capacity,
                CurrentAmountGhostsInside = this.CurrentAmountGhostsInside,
                collectedEctopoints = this.collectedEctopoints,
                RequiredEnergy = this.RequiredEnergy,
                CatchChance = this.CatchChance,
                TrapType = this.TrapType
            };
        }

        /// <summary>
        /// Loads the Special Abilities of this Item into the Items' SpecialAbilities List.
        /// </summary>
        private void LoadSpecialAbilities()
        {
            SimpleDataTable result = GameManager.GameDb.QueryGeneric( "SELECT * FROM TrapAbilities WHERE TrapID = ?", this.ID );

            foreach ( SimpleDataRow row in result.rows )
            {
                // GameManager.Items.SpecialAbilities must already be loaded. A SpecialAbilityID
                // with no match there makes [0] throw.
                this.SpecialAbilities.Add( GameManager.Items.SpecialAbilities.Where( p => p.ID == DatabaseHelper.Get<int>( row, "SpecialAbilityID" ) ).ToList()[0] );
            }
        }

        /// <summary>
        /// Loads the Constraints of this Item into the Items' Constraints List.
        /// </summary>
        private void LoadConstraints()
        {
            SimpleDataTable result = GameManager.GameDb.QueryGeneric( "SELECT * FROM TrapConstraints WHERE TrapID = ?", this.ID );
        
            foreach ( SimpleDataRow row in result.rows )
            {
                // The same rule applies to GameManager.Items.Constraints. With duplicate IDs the
                // first match wins.
                this.Constraints.Add( GameManager.Items.Constraints.Where( p => p.ID == DatabaseHelper.Get<int>( row, "ConstraintID" ) ).ToList()[0] );
            }
        }

        /// <summary>
        /// Returns all Traps from the database.
        /// </summary>
        /// <returns>List<Trap>: All Traps.</returns>
        static public List<Trap> GetAll()
        {
            List<Trap> result = new List<Trap>();

            SimpleDataTable qResult = GameManager.GameDb.QueryGeneric( "SELECT * FROM Traps" );

            foreach ( SimpleDataRow row in qResult.rows )
            {
                Trap temp = new Trap();

                temp.LoadFromQuery( row );

                result.Add( temp );
            }

            return result;
        }

        /// <summary>
        /// Resets the trap for a new level
        /// </summary>
        /// <returns>nothing</returns>
        public void Reset()
        {
            // Only the per-level counters are cleared and capacity and stats stay. Afterwards
            // IsFull is false whenever Capacity is above 0.
            this.collectedEctopoints          = 0;
            this.CurrentAmountGhostsInside    = 0;
        }
        #endregion
    }
}
