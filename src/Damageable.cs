/*
 * Keeps a float health value for a Unity object and marks it dead once health falls to zero. Start
 * fills player health and schedules Regenerate every regenTime / regeneration seconds, and Update
 * cancels all invokes once dead. Hit lowers health and stamps the time, which Regenerate checks to
 * delay healing by 5 seconds; addHealth raises health up to maxHealth.
 */
using UnityEngine;

public class Damageable : MonoBehaviour
{
    Rigidbody rb;

   
    [SerializeField] public bool _isAlive = true;
    [SerializeField] public int maxHealth = 100;
    [SerializeField] private int regeneration = 5;
    [SerializeField] private float regenTime = 2f;

    [SerializeField] private bool isInvincible = false;

    [SerializeField] private float _health ;
    private float timestamp;
    public float health
    {
        set
        {
            _health = value;

            // Any value at or below zero kills, and the setter never revives.
            if(_health <= 0)
            {
                IsAlive = false;
            }
        }

        get
        {   
            return _health;
        }
    }

    public bool IsAlive {
        get {
            return _isAlive;
        }

        private set {
            _isAlive = value;
        }
    }

    private void Start()
    {
        IsAlive = true;
        rb = GetComponent<Rigidbody>();
        

        if(gameObject.CompareTag("Player"))
        {
            // Only Player-tagged objects start at maxHealth; others keep the serialized _health.
            health = maxHealth;
        }

        // The defaults give 2 / 5 = 0.4 seconds between ticks.
        InvokeRepeating("Regenerate", 0f, regenTime / regeneration);
    }

    private Animator animator;

    private void Update()
    {
        if (!IsAlive)
        {
            CancelInvoke();
        }
    }

    void Regenerate()
    {
        // Increase health constantly
        if(health < maxHealth){
            // Waits 5 seconds after the last successful Hit.
            if(Time.time > timestamp + 5f)
            {
                // Health 98 with regeneration 5 becomes 100, not 103.
                health = Mathf.Min(health + regeneration, maxHealth);
                Debug.Log("Current Health: " + health.ToString());
            }      
        }
    }

    //Take Damage
    public bool Hit(int damage,  Vector3 knockback) 
    {        
        
        if(IsAlive && !isInvincible)
        {
            // Damage above current health clamps to 0, so health 10 and damage 25 leaves 0.
            if(health >= damage)
            {
                health -= damage;
            }
            else
            {
                health = 0;
                IsAlive = false;
            }

            Debug.Log("Current Health: " + health.ToString());
            Debug.Log("Is Alive:" + IsAlive);

            timestamp = Time.time;


            return true;
        }
        return false;
    }

    //Gain Health
    public bool addHealth(int increase)
    {
        


        // With maxHealth 100, health 90 and increase 20, the second branch sets 100; it returns
        // false only when dead.
        if(IsAlive && health <= maxHealth-increase)
        {
            health += increase;
            return true;
        }
        else if (IsAlive)
        {
            health = maxHealth;
            return true;
        }
        Debug.Log("Current Health: " + health.ToString());
        return false;

    }

    public void DisableMovementOnDeath()
    {
        rb.isKinematic = true;
    }

    public void RemoveGameObjectOnDeath()
    {
        gameObject.SetActive(false);
    }
    
}
