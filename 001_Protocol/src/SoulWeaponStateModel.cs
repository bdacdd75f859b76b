// The soul weapon a unit has selected and its level.
public class SoulWeaponStateModel
{
    public int SelectSoulWeaponNo { get; set; }
    public byte SelectSoulWeaponLevel { get; set; }
}
