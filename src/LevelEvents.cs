using WelbeVel.Events;

/// <summary>
/// The player's car drove through a red traffic light.
/// </summary>
public class ThroughRedLightEvent : GameEvent
{
}

/// <summary>
/// The player's car drove through a green traffic light.
/// </summary>
public class ThroughGreenLightEvent : GameEvent
{
}

/// <summary>
/// The player's car hit a traffic car.
/// </summary>
public class CausedTrafficAccident : GameEvent
{
}

/// <summary>
/// Asks the level being played to start again.
/// </summary>
public class RestartEvent : GameEvent
{
}
