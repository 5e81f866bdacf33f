/// <summary>
/// Present in game locations only.
/// </summary>
public class LocationManager : SingletonMB<LocationManager>
{
}
