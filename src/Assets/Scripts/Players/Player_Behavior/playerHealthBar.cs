/*
 * Tracks the player's health and shows it as an Image fill ratio, e.g. 3 of 10 gives 0.3; at zero
 * or below it reloads the Level1 scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class playerHealthBar : MonoBehaviour
{

    public float playerHealth;
    public Image HPBar;
    public PlayerPreset preset;
    private float maxHP;
    private GameObject player;
    bool deathLogged;

    // Start is called before the first frame update
    void Start()
    {
        
        maxHP = preset.maxHP;
        playerHealth = maxHP;
    }

    // Update is called once per frame
    void Update()
    {
        HPBar.fillAmount = playerHealth / maxHP;
        if(playerHealth <= 0) 
        {
          Die();
        }
    }

    public void TakeDamage(float dmg)
    {
        playerHealth -= dmg;
        if(playerHealth <= 0) {
            Die();
        }
    }
    public void Die()
    {
        SceneManager.LoadScene("Level1");
        // Only the first call logs the death, while the scene reload is requested on every call.
        if(!deathLogged)
        {
            deathLogged = true;
        Debug.Log("Player has died");
        }
    }

    public void RestoreHP(float hp)
    {
        playerHealth += hp;
        // Clamps health to the range 0 to maxHP: 8 plus 5 with maxHP 10 gives 10.
        playerHealth = Mathf.Clamp(playerHealth, 0, maxHP);
    }

}
