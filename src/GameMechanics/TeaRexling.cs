/*
 * A ghost type whose only real setup is in Prepare, which loads profile 17 and refreshes its
 * action points before the base preparation runs. Act only logs an error message, and the attack,
 * capture, hit, discovery and node hooks do nothing.
 */
using System;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Garvetra.Helper;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.Management.Hunter;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    ///
    /// TeaRexling
    /// 
    public class TeaRexling : BasicGhost
    {
        public TeaRexling ()
        {
        }

        public override void Act ()
        {
            Debug.Log ("FEHLER - trexling bewegt sich! Oo");
        }

        public override void Attack (Management.Hunter hunter, bool specialAttack = false)
        {

        }

        public override void OnCaught ()
        {

        }

        public override void ActionOnNodeFinished ()
        {
        }

        public void ObjectDestroyed (Vector2i field)
        {
            
        }

        public override void OnHit ()
        {
            
        }

        public override void OnDiscovered ()
        {
        }

        public override void Prepare ()
        {
            // The profile is loaded and its action points refreshed first, and base.Prepare runs
            // last.
            Profile.Load (17);
            Profile.RefreshAP ();

            base.Prepare ();

        }

    }
}
