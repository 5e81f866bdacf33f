/// <summary>
/// Holds battery charge; any value above zero counts as having battery.
/// </summary>
public class BatterySystem : SingletonMB<BatterySystem>
{
    public float Charge = 100;

    public bool HasBattery => Charge > 0;
}
