/*
 * Editor-created asset of skeleton tuning values: health, damage, attack and view ranges in world
 * units, walking and running speeds, and path-following settings. The skeleton states read
 * attackRange, viewRange and runningSpeed from it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Skeleton Parameters", menuName = "NPCParameters/SkeletonParameterObject", order = 1)]
public class SkeletonPresets : ScriptableObject
{
    
    public bool playerLOS;
    public int maxHP;
    public int damage;
    public float attackRange;
    public float walkingSpeed = 0.5f;
    public float runningSpeed = 1f;
    public float turnDst = 5f;
    public float turnSpeed = 3f;
    public float stoppingDistance = 10f;
    public float pathUpdateTime = 0.2f;
    public float pathMoveThreshold = 0.5f;
    public float viewRange = 10f;

}
