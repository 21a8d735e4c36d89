/// <summary>
/// Events that switch every building's light on or off.
/// </summary>
public enum BuildLight
{
    ON,
    OFF,
}
