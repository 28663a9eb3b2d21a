/// <summary>
/// Vehicle kinds; None is 0, Bus is 1 and Taxi is 2 as underlying int values.
/// </summary>
public enum CarType {  None, Bus, Taxi }
