/*
 * Editor-created asset of player stats: max health, walk speed, attack radius and damage per hit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player Parameters", menuName = "PlayerParameters/PlayerParameterObject", order = 1)]
public class PlayerPreset : ScriptableObject
{

    public float maxHP;
    public float walkSpeed;
    public float attackRange;
    public float damage;
   
}
