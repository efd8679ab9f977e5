/*
 * Unknow is zero, so an unset UserGender defaults to it.
 */
namespace TDM
{
	public enum UserGender
	{
		Unknow,
		Male,
		Female,
		Other,
	}
}
