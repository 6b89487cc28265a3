/*
 * Effect IDs run from 1 to 14 with explicit values, so no effect has the ID 0 and reordering the
 * entries keeps each number.
 */
namespace Selnotor.Ghostcontrol.Interface
{
   /// <summary>
   /// IDs of the effects that BaseEffect.CreateByID creates
   /// </summary>
   public enum Effects
   {
      ChangeProfile = 1,
      DamageReduction = 2,
      ChangeMovement = 3,
      AmplifyDamage = 4,
      ChangeAllProfile = 5,
      Siren = 6,
      SpaceUpgrade = 7,
      WeakeningStrike = 8,
      CripplingStrike = 9,
      Curse = 10,
      BadCurse = 11,
      EctoFuelMotor = 12,
      Nightvision = 13,
      Slime = 14
   }
}
