using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Moves the crawfish with direct velocity writes plus its own gravity force, switches fog, sound
/// and current at the water line, and handles dashing and hazards.
/// </summary>
public class UnderwaterPlayerController : MonoBehaviour
{
    [SerializeField]
    public float moveSpeed = 5f;
    [SerializeField]
    public float jumpForce = 5f;
    [SerializeField]
    private float gravityForce = 5f;
    [SerializeField]
    private float waterLineOffset = 5f;
    // I doubt these will get changed
    [SerializeField]
    private float horizontalInput;
    [SerializeField]
    private float verticalInput;

    // Diagonal dashing
    [SerializeField]
    public float dashSpeed = 10f;
    [SerializeField]
    public float dashDuration = 0.4f; // Duration of the dash
    [SerializeField]
    public float dashCooldownTime = 2f; // Cooldown time for the dash
    private float timeBetweenDashes = 1f; // Minimum time between dashes
    private bool canDash = true; // Check if the player can dash (space has been released)
    private Vector3 dashDirection = Vector3.forward; // Default dash to straight down the screen
    private Vector3 tempDashDirection = Vector3.forward; // Last dash direction

    // Power Ups
    [SerializeField]
    private float doublePointsProbability = 0.2f;
    [SerializeField]
    private float doubleSpeedProbability = 0.2f;
    [SerializeField]
    private float slowMotionProbability = 0.2f;
    [SerializeField]
    private float superPinchingProbability = 0.2f;

    //Variables for temp freeze if player isn't moving fast enough
    private float stopDetectionThreshold = 0.0000001f;
    public int superPinchDamageAmount = 100;

    // Variables for raycast
    [SerializeField]
    private int layerNumb;
    [SerializeField]
    private float rayLength;

    // External scripts + Audio
    private Rigidbody rb;
    private Damageable damageable;
    [SerializeField]
    private AudioSource leaveWater;
    [SerializeField]
    private AudioSource enterWater;
    [SerializeField]
    private AudioSource walking;
    [SerializeField]
    private AudioSource injured;
    [SerializeField]
    private AudioSource eating;
    [SerializeField]
    private AudioSource jumping;
    [SerializeField]
    private AudioSource eatingAlgae;
    [SerializeField]
    private AudioSource bassAttack;
    [SerializeField]
    private AudioSource fishHook;
    [SerializeField]
    private AudioSource birdAttack;
    [SerializeField]
    private AudioSource goldCollect;
    [SerializeField]
    private AudioSource dash;

    [SerializeField]
    private AudioSource inWaterSFX;
    [SerializeField]
    private AudioSource outOfWaterSFX;

    [SerializeField]
    private AudioSource superPinch;

    // Both locations on map
    [SerializeField]
    private BoxCollider waterLine;
    [SerializeField]
    private LayerMask jumpableGround; // Ground Layer
    [SerializeField]
    private WaterCurrent waterCurrent;
    [SerializeField]
    public bool isGrounded;
    [SerializeField]
    private bool onWall;

    [SerializeField]
    public bool isOutsideWater;  // Check if player is in or out of water to change animations later
    public bool isInWater; // Changes variable for sounds

    [SerializeField]
    private Slider DashTimerSlider;
    private bool isDashing;
    private float cooldownStartTime;
    private float lastDashTime; // Time when the player last dashed
    private float tempTime; // Time when the player respawned, dash timer will be grabbed till this time

    // used to prevent dashing when the player respawns after dying
    public bool respawning;

    // Fix for halted player
    private Vector3 lastPosition;

    // Script for Pause Manager
    [SerializeField]
    private PauseManager pauseManager;

    // And powerups
    [SerializeField]
    private PowerUpController powerUpController;

    private bool hasStopped; // Flag to track if the player has already stopped in the desired area
    [SerializeField]
    private AudioSource humanGrab;

    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // Create variables for external scripts
        rb = GetComponent<Rigidbody>();
        // Overwrites any Animator assigned in the Inspector with the first one found in the
        // children.
        animator = GetComponentInChildren<Animator>();

        // Resume the game time
        Time.timeScale = 1f;

        // Set up the Rigidbody
        rb.isKinematic = false;
        // Built-in gravity is off because FixedUpdate applies gravityForce downward itself, so the
        // value can change between water and air.
        rb.useGravity = false;

        // And the Damageable script
        damageable = GetComponent<Damageable>();

        //Initialize fog with standard scale (even if the above water player does not have fog)
        RenderSettings.fog = true;

        // Set the temptime variable to the current time, to fake the timer
        tempTime = Time.time; // Starting timer for when player respawns

        // The player starts the game as dead so this is to prevent dashing
        respawning = true;

        // Seeds the halt check so the first FixedUpdate compares against a real position rather
        // than the origin.
        lastPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Won't let you run around if paused
        if (pauseManager.isPaused == false && pauseManager.inSettings == false && pauseManager.inReport == false && pauseManager.inHighscore == false)
        {
            // W - A - S - D (If in or out of water there will be functions for %)
            if (isOutsideWater == true || isGrounded == true)
            {
                // Raw axes give instant -1/0/1 input on land or ground; GetAxis below gives
                // smoothed input while swimming.
                horizontalInput = Input.GetAxisRaw("Horizontal"); // x axis
                verticalInput = Input.GetAxisRaw("Vertical"); // z axis
                animator.SetBool("isGrounded", true);
            }

            else
            {
                horizontalInput = Input.GetAxis("Horizontal"); // x axis
                verticalInput = Input.GetAxis("Vertical"); // z axis
            }

            // Determine movement direction
            Vector3 movementDirection = new Vector3(horizontalInput, 0, verticalInput).normalized;

            // Prevents the player from moving backwards if water current is disabled
            if (waterCurrent.enabled == false && movementDirection.z < 0)
            {
                // Without the current there is nothing else pushing forward, so backward input is
                // dropped rather than letting the player swim upstream.
                movementDirection.z = 0;
            }

            // Set the Rigidbody velocity to the determined movement direction
            Vector3 newVelocity = rb.velocity;
            // Only x and z are overwritten, so y keeps gravity, jump and dash effects.
            newVelocity.x = movementDirection.x * moveSpeed;
            newVelocity.z = movementDirection.z * moveSpeed;
            rb.velocity = newVelocity;
            if (Input.GetButtonDown("Jump")) // This is connected to Space in Unity Settings Input Manager
            {
                // Compares y with the water collider's height (its size, not its position), so
                // jumping is allowed only more than 4 units from that height; this is the same
                // test that marks the underwater state below.
                if (Mathf.Abs(gameObject.transform.position.y - waterLine.bounds.size.y) > 4)
                {
                    rb.velocity = new Vector3(rb.velocity.x, jumpForce, rb.velocity.z);
                    jumping.Play(); // Play jumping sound
                    animator.SetBool("isGrounded", false);
                }
            }
            // Dash Direction Change
            // Dash to left if "Left Key" or "A Key" is pressed
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {

                // During a dash the direction stays fixed; only the facing animation follows the
                // key.
                if (!isDashing)
                {
                    dashDirection = Vector3.left + Vector3.forward;
                    tempDashDirection = dashDirection;
                    animator.SetBool("isRight", false);
                }
                else
                {
                    animator.SetBool("isRight", false);
                    tempDashDirection = dashDirection;
                }
            } 

            // Dash to right if "Right Key" or "D Key" is pressed
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                if (!isDashing)
                {
                    dashDirection = Vector3.right + Vector3.forward;
                    tempDashDirection = dashDirection;
                    animator.SetBool("isRight", true);
                } else {
                    animator.SetBool("isRight", true);
                    tempDashDirection = dashDirection;
                }
            }

            // Fills from 0 to 1 over cooldown plus duration; with the defaults, 1.2 s after a dash
            // shows 1.2 / 2.4 = 0.5.
            DashTimerSlider.value = Mathf.Clamp01((Time.time - lastDashTime) / (dashCooldownTime + dashDuration));

            // While respawning the slider counts from tempTime instead, and a new FakeResetTimer
            // coroutine starts every frame this stays true; the first to finish clears the flag.
            if (respawning) {
                // If the player respawns fake the timer so the slide starts from the beginning
                DashTimerSlider.value = Mathf.Clamp01((Time.time - tempTime) / (dashCooldownTime + dashDuration));

                // This is a fake time, to make the player wait before they can dash again
                StartCoroutine(FakeResetTimer());

            } else if (Time.time - lastDashTime > dashDuration + dashCooldownTime && canDash == true && Input.GetKeyDown(KeyCode.L))
            {
                dash.Play();
                Dash(tempDashDirection);
            }

            // You can't dash when dead
            if (damageable.IsAlive == false)
            {
                // Death sets respawning again so no dash can start until a FakeResetTimer
                // finishes.
                respawning = true;
            }

            // Within 4 units of the collider height counts as the above-water state:
            // isOutsideWater is set, the current is off, and gravity is tripled to 15.
            if (Mathf.Abs(gameObject.transform.position.y - waterLine.bounds.size.y) < 4)
            {
                if (isInWater == false)
                {
                    isInWater = true;
                    // Plays a splash sound when player enters the water
                    enterWater.Play();

                    // Changes background ambience sounds
                    outOfWaterSFX.enabled = true; // Enabling even if it's the same sound to resume at correct time
                    // Copies the playback time so the ambience swap continues from the same point
                    // instead of restarting.
                    outOfWaterSFX.time = inWaterSFX.time; // Match sound positions for smooth transition
                }
                // Here isOutsideWater and isInWater are both set to true; the former drives input
                // and the halt push, the latter only the splash and ambience swap.
                isOutsideWater = true;
                RenderSettings.fogDensity = 0.007875f;
                waterCurrent.enabled = false;

                // Stronger gravity pulls the player back down quickly when out of the water band.
                gravityForce = 15f;

                inWaterSFX.enabled = false;
            } 
            
            else if (Mathf.Abs(gameObject.transform.position.y - waterLine.bounds.size.y) > 4)
            {
                if (isInWater == true)
                {
                    isInWater = false;
                    // Plays a splash sound when player leaves the water
                    leaveWater.Play();

                    inWaterSFX.enabled = true;
                    inWaterSFX.time = outOfWaterSFX.time;
                }
                isOutsideWater = false;

                // Changing the fog density, higher density = harder to see
                if (PlayerPrefs.GetInt("GogglesEquipped") == 2) {
                    // goggles effect
                  RenderSettings.fogDensity = 0.007875f;
                } else {
                    RenderSettings.fogDensity = 0.021f;
                }
                waterCurrent.enabled = true;
                gravityForce = 5f;

                // Stops sound when player leaves the water
                outOfWaterSFX.enabled = false;
            }

            isGrounded = IsGrounded();
        }
    }
    
    /// <summary>
    /// Gravity, dash and the halt push are all skipped while dead.
    /// </summary>
    private void FixedUpdate() {
        // You must use FixedUpdate when handling RigidBody interactions
        if (damageable.IsAlive == true)
        {
            rb.AddForce(Vector3.down * gravityForce); // applies constant downwards force

            // Apply dash force if dashing
            if (isDashing)
            {
                // Apply the dash force in the set direction
                rb.AddForce(dashDirection * dashSpeed);
            }

            // Give the player a small push if they have stopped moving
            if (Vector3.Distance(transform.position, lastPosition) < 0.01f && !isOutsideWater && !respawning)
            {
                Debug.Log("Propelling Halted Player!");
                rb.AddForce(Vector3.up * 0.1f, ForceMode.Impulse);
                rb.AddForce(Vector3.back * 0.1f, ForceMode.Impulse);
            }

            lastPosition = transform.position;
        }
    }

    private void OnCollisionEnter(Collision collision){
        // Super pinch makes the player immune to bass attack colliders, and the else branch lets a
        // Bass be damaged instead.
        if (collision.gameObject.CompareTag("DamagableCollider") && !powerUpController.IsSuperPinchActive())
        {
            // Play bass attack sound
            bassAttack.Play();

            // Kill player on contact
            damageable.Hit(100, Vector3.zero);
        }
        
        else if (collision.gameObject.CompareTag("Bass"))
        {
            Damageable bassDamageable = collision.gameObject.GetComponent<Damageable>();

            if (bassDamageable != null && bassDamageable.IsAlive && powerUpController.IsSuperPinchActive()) 
            {
                bassDamageable.Hit(superPinchDamageAmount, Vector3.zero);
                superPinch.Play();
            }
        }
        
        // Check if the collided object has the "Rock" tag
        if (collision.gameObject.CompareTag("Rock"))
        {
            // Rocks and logs deal 25 damage with a knockback vector of +10 on z.
            damageable.Hit(25, new Vector3(0, 0, 10));
            // Play the injured sound
            injured.Play();
        }

        // Check if the collided object has the "Log" tag
        if (collision.gameObject.CompareTag("Log"))
        {
            damageable.Hit(25, new Vector3(0, 0, 10));
            // Play the injured sound
            injured.Play();
        }

        // Check if the collided object is the fishhook + make sound
        if (collision.gameObject.CompareTag("FishHook"))
        {
            fishHook.Play();

            // Kill player on contact
            damageable.Hit(100, Vector3.zero);
        }

        // Check if the collided object is the arm
        if (collision.gameObject.CompareTag("Arm"))
        {
            humanGrab.Play();
            // Kill player on contact
            damageable.Hit(100, Vector3.zero);
        }
    } 

    // Check who the player is standing on
    private bool IsGrounded()
    {
        // Only the first hit within rayLength counts, so any non-Ground object directly below
        // blocks grounding.
        if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, rayLength))
        {
            if (hit.transform.CompareTag("Ground"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Eating food can start a power-up whose level comes from the saved purchase level, defaulting
    /// to 0; the eating sound plays only when no power-up rolls.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // If the object the player has collected (hit) is a worm
        if (other.gameObject.CompareTag("Worm"))
        {
            // Health is added before the roll, so a worm always heals even when it gives a
            // power-up.
            damageable.addHealth(25);

            if (Random.value < doublePointsProbability)
            {
                // Activate Doublepoints for every PowerUp popup
                StartCoroutine(powerUpController.ActivatePowerUp(PowerUpController.PowerUpType.DoublePoints, PlayerPrefs.GetInt("DoublePointsPurchaseLevel", 0)));
            }

            else
            {
                eating.Play();
            }
        }

        // If the object the player has collected (hit) is algae
        if (other.gameObject.CompareTag("Algae"))
        {
            if (Random.value < slowMotionProbability)
            {
                StartCoroutine(powerUpController.ActivatePowerUp(PowerUpController.PowerUpType.SlowMotion, PlayerPrefs.GetInt("SlowMotionPurchaseLevel", 0)));
            }

            else
            {
                eatingAlgae.Play();
            }
        }

        // If the object the player has collected (hit) is a shrimp
        if (other.gameObject.CompareTag("Shrimp"))
        {
            damageable.addHealth(25);

            if (Random.value < doubleSpeedProbability)
            {
                StartCoroutine(powerUpController.ActivatePowerUp(PowerUpController.PowerUpType.DoubleSpeed, PlayerPrefs.GetInt("DoubleSpeedPurchaseLevel", 0)));
            }

            else
            {
                eating.Play();
            }
        }

        // If the object the player has collected (hit) is a minnow
        if (other.gameObject.CompareTag("Minnow"))
        {
            if (Random.value < superPinchingProbability)
            {
                StartCoroutine(powerUpController.ActivatePowerUp(PowerUpController.PowerUpType.SuperPinching, PlayerPrefs.GetInt("SuperPinchingPurchaseLevel", 0)));
            }

            else
            {
                eating.Play();
            }
        }

        // Check if the collided object has the "DamagableCollider" tag
        if (other.gameObject.CompareTag("DamagableCollider") && !powerUpController.IsSuperPinchActive())
        {
            // Play bass attack sound
            bassAttack.Play();

            // Kill player on contact
            damageable.Hit(100, Vector3.zero);
        }

        else if (other.CompareTag("Bass"))
        {
            Damageable bassDamageable = other.GetComponent<Damageable>();

            if (bassDamageable != null && bassDamageable.IsAlive && powerUpController.IsSuperPinchActive())
            {
                bassDamageable.Hit(superPinchDamageAmount, Vector3.zero);
                superPinch.Play();
            }
        }

        // Touching a seagull or the death height trigger kills the player and plays the bird sound
        // in both cases.
        if (other.gameObject.CompareTag("Seagull") || other.gameObject.CompareTag("Death Height"))
        {
            birdAttack.Play();

            damageable.Hit(100, Vector3.zero);
        }

        // If object the player collides with is gold
        if (other.gameObject.CompareTag("Gold"))
        {
            goldCollect.Play();
        }
    }

    /// <summary>
    /// The direction argument is not used; FixedUpdate pushes along dashDirection, which stays
    /// frozen while dashing.
    /// </summary>
    private void Dash(Vector3 direction) {
        animator.SetTrigger("dash");
        isDashing = true;

        canDash = false;
        // Record the time when the dash action occurred
        lastDashTime = Time.time;

        StartCoroutine(DashTimer());
        StartCoroutine(DashCooldown());
    }
    
    IEnumerator DashTimer()
    {
        yield return new WaitForSeconds(dashDuration);
        isDashing = false;
    }

    IEnumerator DashCooldown()
    {
        cooldownStartTime = Time.time;
        yield return new WaitForSeconds(dashCooldownTime);
        canDash = true;
        Debug.Log("Dash cooldown Done...");
    }

    IEnumerator FakeResetTimer()
    {
        // Uses the same cooldown-plus-duration span as the slider, so the bar fills exactly when
        // dashing is allowed again.
        yield return new WaitForSeconds(dashCooldownTime + dashDuration);
        respawning = false;
    }
}
