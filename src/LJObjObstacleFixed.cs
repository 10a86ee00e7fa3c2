/*
 * Provides a stationary obstacle that relies entirely on LJObjObstacle.
 */
using UnityEngine;

public class LJObjObstacleFixed : LJObjObstacle
{
}
