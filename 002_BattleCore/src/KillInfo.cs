/*
 * Pairs a soldier id with its kill count as a plain serializable record.
 */
using UnityEngine;
using DG.Tweening;
[System.Serializable]
public class KillInfo
{
    public double killNum; //杀敌数
    public int soliderId;  //兵id
}
