/*
 * Holds a decoration's base value, occupied fields, lifepoints and material type, and scales the
 * base value by the current game phase.
 */
using System;

using Selnotor.Ghostcontrol.Management;

using UnityEngine;

namespace Selnotor.Ghostcontrol.Entities
{
    public class DecorationValue : MonoBehaviour
    {
        public enum DecorationType
        {
            Electro = 0,
            Glass = 1,
            Wood = 2,
            Metal = 3
        }

        public int ValueVeryEarly;

        public GameObject[] Fields;
        public int Lifepoints;
        public DecorationType DecoType;

        public int GetValue()
        {
            // The phase multipliers are 1, 1.5, 2.25, 3 and 5, and fractions are truncated, so a
            // base of 7 gives 7, 10, 15, 21 and 35; any other phase throws.
            switch (GameManager.Phase)
            {
                case GameManager.GamePhase.One:
                    return ValueVeryEarly;
                case GameManager.GamePhase.Two:
                    return (int)(ValueVeryEarly * 1.5f);
                case GameManager.GamePhase.Three:
                    return (int)(ValueVeryEarly * 2.25f);
                case GameManager.GamePhase.Four:
                    return ValueVeryEarly  * 3;
                case GameManager.GamePhase.Five:
                    return ValueVeryEarly*5;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
