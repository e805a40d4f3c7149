/*
 * Editor-created asset holding a soul's hit points, charge and projectile damage, and whether it
 * can be damaged.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Soul Parameters", menuName = "NPCParameters/SoulParameterObject", order = 2)]
public class SoulPreset : ScriptableObject
{
    public float maxHP;
    public float chargeDamage;
    public float projectileDamage;
    public bool canTakeDamage = true;
    

}
