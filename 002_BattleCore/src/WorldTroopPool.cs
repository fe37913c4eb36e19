/*
 * Subclass of PoolCenter that adds only an empty constructor.
 */
using UnityEngine;

public class WorldTroopPool : PoolCenter
{
    public WorldTroopPool()
    {

    }
}
