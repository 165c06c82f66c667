/*
 * Holds one stage's settings: a speed and the number of hazard prefabs the spawner may choose
 * from. Both values are fixed once constructed.
 */
using UnityEngine;

public class GMFlappyStage
{
    public GMFlappyStage( float speed, int objCount )
    {
        this.speed = speed;
        this.objCount = objCount;
    }

    public float speed { get; private set; }
    public int objCount { get; private set; }
}
