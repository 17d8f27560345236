/*
 * Tool options a drone can be built with; only Grabbers lets it pick things up.
 */
using UnityEngine;

public enum Tool
{
    Cable,
    FusionReactor,
    Hammer,
    Grabbers,
    Refueler
}
