using System;

/// <summary>
/// Propeller state of the player (PlayerControl.flight): flightEnable while the propeller pickup
/// is active, isFlightPressed while the jump button holds it up.
/// </summary>
[Serializable]
public class PlayerFlight
{
    public bool isFlightPressed;
    public bool flightEnable;
}
