/*
 * Holds one timed transition: start and target values, duration and start time.
 */
using UnityEngine;

internal class MotionData
{
    public object srcValue;
    public object targetValue;
    public float needTime;
    public float motionStartTime;
}
