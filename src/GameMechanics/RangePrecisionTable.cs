/*
 * Holds a grid of hit-chance modifiers with one row per range and one column per distance, filled
 * from the RangePrecisionTable database table when constructed and read through
 * GetHitChanceModifier.
 */
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class RangePrecisionTable
    {
        public const int MaxDistance = 20;
        public const int MaxRange = 15;
        public int[][] Data;
        public RangePrecisionTable()
        {
            Data = new int[MaxRange][];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = new int[MaxDistance];
            }


            LoadFromDB();
        }

        /// <summary>
        /// Range and distance are 1-based, and values below 1 are raised to 1, so (0, 3) reads
        /// Data[0][2]; callers must keep range at most 15 and distance at most 20.
        /// </summary>
        public int GetHitChanceModifier(int range, int distance)
        {
            if(range-1 <0)
                range = 1;
            if (distance - 1 < 0)
                distance = 1;
            return Data[range-1][distance-1];
        }

        private void LoadFromDB()
        {
            var rangePrecsisionTable = GameManager.GameDb.QueryGeneric("SELECT * FROM RangePrecisionTable");
            int rows = 0;
            // Each database row fills the next range row from columns Distance1 to Distance20 in
            // turn, so the table may hold at most MaxRange rows.
            foreach (SimpleSQL.SimpleDataRow r in rangePrecsisionTable.rows)
            {
                for (int i = 1; i <= MaxDistance; i++)
                {
                    Data[rows][i-1]= r.Get<int>("Distance" + i);
                }
                rows++;
      
            }
        }
    }
}
