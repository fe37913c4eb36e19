/*
 * Holds one active buff: its object and config ids, when it was gained, how long it lasts, how
 * long it has run, and its effect object.
 */
using UnityEngine;

public class BufVo
{
    public int bufObjId;
    public int bufConfId;
    public float getTime;
    public float duraTime;
    public float passTime;
    public SpEffectObject bufFx;

    /// <summary>
    /// Every buff starts with zero elapsed time; bufFx is not set here, so it stays null until
    /// assigned elsewhere.
    /// </summary>
    public BufVo(int id, int cId, float g, float d)
    {
        this.bufObjId = id;
        this.bufConfId = cId;
        this.getTime = g;
        this.duraTime = d;
        this.passTime = 0;
    }
    
}
