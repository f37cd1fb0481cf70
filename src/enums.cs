/*
 * Shared enums: light states, vehicle kinds as bit flags that combine with OR, and whether a
 * messenger requires a listener.
 */
using System;
using UnityEngine;

public enum LightStates
{
    OFF = 0,
    NEAR,
    FAR
}

[Flags]
public enum VehicleType
{
    None = 0,
    Truck = 1,
    ConcreteMixer = 2,
    Excavator = 4,
    CraneAuto = 8,
    PileDriver = 16,
    ConcretePump = 32,
    CraneTower = 64,
    TruckAndTrailer = 128,
    FuelTanker = 256
}


public enum MessengerMode
{

    DONT_REQUIRE_LISTENER = 0,

    REQUIRE_LISTENER = 1,

}
