/*
 * Plain data holder: two string IDs, a state, a float time and two Vector3 positions, with no
 * behavior.
 */
using UnityEngine;

/// <summary>
/// 水净化器身上存储头身的水的数值
/// </summary>
public class WaterItem
{
    public string UUID;
    public string BelongUUID;
    public int State;
    public float SurplusTime;
    public Vector3 pos;
    public Vector3 target;
}
