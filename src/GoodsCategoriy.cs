/// <summary>
/// Goods categories by the names of the pose and guardian code: weapons from 11 (WeaponSword) up to
/// WeaponEnd, and the soul stones and guardian of 1000 to 1002.
/// </summary>
public enum GoodsCategoriy
{
    WeaponSword = 11,
    WeaponBow = 14,
    WeaponBowShoot = 15,
    WeaponShield = 18,
    WeaponGun = 20,
    WeaponGunShoot = 21,
    WeaponEnd = 26,
    Attack = 1000,
    Defend = 1001,
    Guard = 1002,
}
