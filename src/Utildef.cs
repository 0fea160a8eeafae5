/*
 * Shared speed constants for walking and running, plus a start x offset for a way.
 */
using UnityEngine;

public class Utildef
{
    public const float WalkSpeed = 1f;
    public const float RunSlowSpeed = 2.5f;
    public const float RunSpeed = 4f;
    public const float WayBeginPointXOffset = 1f;
}
