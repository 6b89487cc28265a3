/*
 * Counts down the rounds left for an object placed on a field; each RoundIsOver call uses up one
 * round and destroys the GameObject once none remain.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    public class TimedObject
    {
        public int RemainingRounds;
        public GameObject GameObject;
        public Garvetra.Helper.Vector2i FieldPosition;

        public TimedObject(int rounds, GameObject gameObject, Garvetra.Helper.Vector2i position)
        {
            RemainingRounds = rounds;
            GameObject = gameObject;
            FieldPosition = position;
        }

        /// <summary>
        /// Starting from 2, the first call leaves 1 and returns false, and the second reaches 0,
        /// destroys the object and returns true.
        /// </summary>
        public bool RoundIsOver()
        {
            RemainingRounds--;
            if (RemainingRounds <= 0)
            {
                Object.Destroy(GameObject);

                return true;
            }
            return false;
        }
    }
}
