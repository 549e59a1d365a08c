/// <summary>
/// Holds the car model enum; members take implicit values 0 (Jeep) through 4 (TRUCK).
/// </summary>
public static class CarDefinitions
{
    public enum CarEnum
    {
        Jeep,
        SUV,
        SPORTSBEAST,
        WRX,
        TRUCK
    }
}
