/*
 * Kinds of animal that an AnimalProfile's animalType field can name.
 */
namespace Selnotor.Ghostcontrol.GameMechanics
{
	public enum AnimalType
	{
		Cat,
		Dog
	}
}
