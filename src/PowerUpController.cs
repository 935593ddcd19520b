/*
 * Runs one timed power-up at a time and shows its remaining time on a slider. ActivatePowerUp, a
 * coroutine, refuses a second power-up while one is active. Otherwise it records the start time,
 * applies the effect, waits the duration in real seconds and then undoes the effect. Each frame
 * Update redraws the active slider and the animator's superPinchOn flag, but only while no pause,
 * settings, report or highscore screen is open. PauseManager reads isPowerUpActive and will not
 * pause while it is set, and slow motion runs an extra coroutine that changes Time.timeScale and
 * later restores it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpController : MonoBehaviour
{
    public enum PowerUpType {
        DoublePoints,
        DoubleSpeed,
        SlowMotion,
        SuperPinching
    }
    /// <summary>
    /// These are base durations in seconds; GetPowerUpDuration adds 2.5 s for each purchase level.
    /// </summary>
    public float doublePointsDuration = 5f;
    public float doubleSpeedDuration = 5f;
    public float slowMotionDuration = 5f;
    public float superPinchingDuration = 5f;

    /// <summary>
    /// Set from activation until ActivatePowerUp's wait ends and the effect is undone; it gates
    /// both new power-ups and pausing.
    /// </summary>
    public bool isPowerUpActive = false;
    [SerializeField] private UnderwaterPlayerController playerController;
    [SerializeField] private PointsCounter pointsCounter;

    /// <summary>
    /// Update checks these flags in the order super pinch, double points, double speed, slow
    /// motion, and draws only the slider of the first one that is set.
    /// </summary>
    private bool isSuperPinchActive = false;
    private bool isDoubleSpeedActive = false;
    private bool isDoublePointsActive = false;
    private bool isSlowMotionActive = false;
    [SerializeField] private Slider doublePointsSlider;
    [SerializeField] private Slider doubleSpeedSlider;
    [SerializeField] private Slider slowMotionSlider;
    [SerializeField] private Slider superPinchingSlider;
    [SerializeField] private PauseManager pauseManager;
    [SerializeField] private AudioSource powerup;

    /// <summary>
    /// Holds Time.time at the moment the current power-up started; Update measures the remaining
    /// fraction from it.
    /// </summary>
    private float startTime;
    public Animator animator;
    
    // Start is called before the first frame update
    void Start()
    {
        startTime = 0.0f;

        // Disable sliders on start
        doublePointsSlider.gameObject.SetActive(false);
        doubleSpeedSlider.gameObject.SetActive(false);
        slowMotionSlider.gameObject.SetActive(false);
        superPinchingSlider.gameObject.SetActive(false);

        // Replaces any inspector-assigned animator with the first Animator found on this object or
        // its children.
        animator = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {   
        // While any PauseManager screen is open, the sliders and the animator flag keep their last
        // state.
        if(pauseManager.isPaused == false && pauseManager.inSettings == false && pauseManager.inReport == false && pauseManager.inHighscore == false)
        {    
            // If a power-up is active
            if (isPowerUpActive)
            {
                if(isSuperPinchActive)
                {
                    superPinchingSlider.gameObject.SetActive(true);
                    
                    // Calculate the remaining time
                    float fillAmount = Mathf.Clamp01((startTime + GetPowerUpDuration(PowerUpType.SuperPinching, PlayerPrefs.GetInt("SuperPinchingPurchaseLevel", 0)) - Time.time) / GetPowerUpDuration(PowerUpType.SuperPinching, PlayerPrefs.GetInt("SuperPinchingPurchaseLevel", 0)));
                    // At purchase level 2 the duration is 5 + 2 * 2.5 = 10 s, so 4 s after the
                    // start the fill is (start + 10 - now) / 10 = 0.6. The clamp holds it at 0
                    // after expiry.
                    superPinchingSlider.value = fillAmount;
                    Debug.Log("SuperPinchUpdating");

                    // The flag is set every frame during super pinch and cleared by the else
                    // branch below only once isPowerUpActive is false.
                    animator.SetBool("superPinchOn", true);
                }
                else if(isDoublePointsActive)
                {
                    doublePointsSlider.gameObject.SetActive(true);
                    // Calculate the remaining time
                    float fillAmount = Mathf.Clamp01((startTime + GetPowerUpDuration(PowerUpType.DoublePoints, PlayerPrefs.GetInt("DoublePointsPurchaseLevel", 0)) - Time.time) / GetPowerUpDuration(PowerUpType.DoublePoints, PlayerPrefs.GetInt("DoublePointsPurchaseLevel", 0)));
                    doublePointsSlider.value = fillAmount;
                    Debug.Log("doublePointsUpdating");
                }
                else if(isDoubleSpeedActive)
                {
                    doubleSpeedSlider.gameObject.SetActive(true);
                    
                    // Calculate the remaining time
                    float fillAmount = Mathf.Clamp01((startTime + GetPowerUpDuration(PowerUpType.DoubleSpeed, PlayerPrefs.GetInt("DoubleSpeedPurchaseLevel", 0)) - Time.time) / GetPowerUpDuration(PowerUpType.DoubleSpeed, PlayerPrefs.GetInt("DoubleSpeedPurchaseLevel", 0)));
                    doubleSpeedSlider.value = fillAmount;
                    Debug.Log("doubleSpeedUpdating");
                    
                }
                else if(isSlowMotionActive)
                {
                    slowMotionSlider.gameObject.SetActive(true);

                    // Slow motion counts elapsed rather than remaining time. Time.time is scaled,
                    // so under the 0.5 time scale it advances at half the wall-clock rate, while
                    // SlowMotionCoroutine also writes this slider using unscaled time.
                    float elapsedTime = Time.time - startTime;
                    float totalDuration = GetPowerUpDuration(PowerUpType.SlowMotion, PlayerPrefs.GetInt("SlowMotionPurchaseLevel", 0));

                    // At level 1 the duration is 7.5 s, so after 3 s elapsed the slider shows 1 -
                    // 3 / 7.5 = 0.6.
                    float remainingPercentage = Mathf.Clamp01(1f - (elapsedTime / totalDuration));
                    slowMotionSlider.value = remainingPercentage;
                    
                    // Debug
                    Debug.Log($"Elapsed Time: {elapsedTime}, Remaining Time: {(totalDuration - elapsedTime)}, Remaining Percentage: {remainingPercentage}");
                    Debug.Log("slowMotionUpdating");
                }
            }
            else
            {
                animator.SetBool("superPinchOn", false);
            }
        }
    }

    /// <summary>
    /// Must be run through StartCoroutine. A call made while a power-up is active ends at once with
    /// no sound and no effect, so the request is dropped, not queued.
    /// </summary>
    public IEnumerator ActivatePowerUp(PowerUpType powerUpType, int purchaseLevel)
    {
        if (isPowerUpActive)
        {
            yield break;
        }
        
        powerup.Play();
        
        float powerUpDuration = GetPowerUpDuration(powerUpType, purchaseLevel);

        isPowerUpActive = true;
        // Recorded before the effect starts, so the slider begins full on the next Update.
        startTime = Time.time;

        switch (powerUpType)
        {
            case PowerUpType.DoublePoints:
                ActivateDoublePoints();
                break;
            case PowerUpType.DoubleSpeed:
                ActivateDoubleSpeed();
                break;
            case PowerUpType.SlowMotion:
                ActivateSlowMotion();
                break;
            case PowerUpType.SuperPinching:
                ActivateSuperPinching();
                break;
        }

        // Wait for the power-up to expire
        yield return new WaitForSecondsRealtime(powerUpDuration);

        // WaitForSecondsRealtime ignores Time.timeScale, so the power-up lasts its full duration
        // in real seconds even under slow motion or while a pause sets the scale to 0.
        DeactivatePowerUpEffects(powerUpType);
        // Cleared only after the effect is undone, so a new power-up cannot start while the old
        // effect is still applied.
        isPowerUpActive = false;
    }

    /// <summary>
    /// With the default base, level 3 gives 5 + 3 * 2.5 = 12.5 s; an unlisted enum value yields 0
    /// s.
    /// </summary>
    private float GetPowerUpDuration(PowerUpType powerUpType, int purchaseLevel)
    {
        switch (powerUpType)
        {
            case PowerUpType.DoublePoints:
                return doublePointsDuration + purchaseLevel*2.5f;
            case PowerUpType.DoubleSpeed:
                return doubleSpeedDuration + purchaseLevel*2.5f;
            case PowerUpType.SlowMotion:
                return slowMotionDuration + purchaseLevel*2.5f;
            case PowerUpType.SuperPinching:
                return superPinchingDuration + purchaseLevel*2.5f;
            default:
                return 0f;
        }
    }

    private void ActivateDoublePoints()
    {
        // PointsCounter multiplies its per-step gain by this value in FixedUpdate.
        pointsCounter.doublePointsMultiplier = 2;
        isDoublePointsActive = true;
        Debug.Log("Double Points Activated");
    }

    private void ActivateDoubleSpeed()
    {
        // These are fixed values, not multiples of the current ones, and DeactivateDoubleSpeed
        // writes the fixed 5 and 500 back rather than any earlier values.
        playerController.moveSpeed = 10f;
        playerController.dashSpeed = 1000f;
        isDoubleSpeedActive = true;
        Debug.Log("Double Speed Activated");
    }

    private void ActivateSlowMotion()
    {
        isSlowMotionActive = true;

        // The time-scale change for slow motion happens in a separate coroutine, using a factor of
        // 0.5.
        StartCoroutine(SlowMotionCoroutine(0.5f));
        Debug.Log("Slow Motion Activated");
    }

    private void ActivateSuperPinching()
    {
        isSuperPinchActive = true;
        Debug.Log("Super Pinching Activated");
    }

    private void DeactivatePowerUpEffects(PowerUpType powerUpType)
    {
        switch (powerUpType)
        {
            case PowerUpType.DoublePoints:
                DeactivateDoublePoints();
                break;
            case PowerUpType.DoubleSpeed:
                DeactivateDoubleSpeed();
                break;
            case PowerUpType.SlowMotion:
                DeactivateSlowMotion();
                break;
            case PowerUpType.SuperPinching:
                DeactivateSuperPinching();
                break;
        }
    }

    private void DeactivateDoublePoints()
    {
        pointsCounter.doublePointsMultiplier = 1;
        doublePointsSlider.value = 0;
        doublePointsSlider.gameObject.SetActive(false);
        isDoublePointsActive = false;
        Debug.Log("Double Points Deactivated");
    }

    private void DeactivateDoubleSpeed()
    {
        playerController.moveSpeed = 5f;
        playerController.dashSpeed = 500f;
        doubleSpeedSlider.value = 0;
        doubleSpeedSlider.gameObject.SetActive(false);
        isDoubleSpeedActive = false;
        Debug.Log("Double Speed Deactivated");
    }

    private void DeactivateSlowMotion()
    {
        // Reset power-up effects
        isSlowMotionActive = false;
        // This runs once when SlowMotionCoroutine finishes and again from
        // DeactivatePowerUpEffects; it only clears the flag and the slider, so repeating it
        // changes nothing.
        slowMotionSlider.value = 0;
        slowMotionSlider.gameObject.SetActive(false);
        Debug.Log("Slow Motion Deactivated After Death");
    }

    private void DeactivateSuperPinching()
    {
        superPinchingSlider.value = 0;
        isSuperPinchActive = false;
        superPinchingSlider.gameObject.SetActive(false);
        Debug.Log("Super Pinching Deactivated");
        
    }

    /// <summary>
    /// Returns true only between ActivateSuperPinching and DeactivateSuperPinching.
    /// </summary>
    public bool IsSuperPinchActive()
    {
        return isSuperPinchActive;
    }

    IEnumerator SlowMotionCoroutine(float slowFactor)
    {
        // If a menu screen is open when this starts, it does nothing and leaves the time scale
        // alone, but the power-up still counts as active and ends on schedule in ActivatePowerUp.
        if(pauseManager.isPaused == false && pauseManager.inSettings == false && pauseManager.inReport == false && pauseManager.inHighscore == false)
        {
            // Store the original fixed delta time
            float originalFixedDeltaTime = Time.fixedDeltaTime;
            
            // Store the original Time Scale
            float originalTimeScale = Time.timeScale;

            // Set the new time scale
            Time.timeScale = slowFactor;
            // The physics step shrinks with the time scale so physics still runs at the same
            // real-time rate; here 0.02 * 0.5 = 0.01 s of game time per step.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        
            // Get the remaining power-up time
            float remainingTime = GetRemainingPowerUpTime(PowerUpType.SlowMotion);
            
            float elapsedTime = 0f;

            while (elapsedTime < remainingTime)
            {
                yield return null;
                // Counting unscaled time makes the loop last real seconds, matching the realtime
                // wait in ActivatePowerUp.
                elapsedTime += Time.unscaledDeltaTime; // Use unscaled delta time to keep the actual time flowing

                // Calculate the remaining percentage of the slider directly
                float remainingPercentage = Mathf.Clamp01(1f - (elapsedTime / remainingTime));

                // Update the slider value to match the remaining power-up time
                slowMotionSlider.value = remainingPercentage;
            }

            // Restore the original time scale
            Time.timeScale = originalTimeScale;

            // Restores the values captured before the change, which undoes this coroutine's own
            // change only.
            Time.fixedDeltaTime = originalFixedDeltaTime;
            
            // This hides the slider as soon as the loop ends, before ActivatePowerUp's wait
            // finishes.
            DeactivateSlowMotion();
        }   
    }

    private float GetRemainingPowerUpTime(PowerUpType powerUpType)
    {
        // Because the start is taken as now, start + duration - now is the whole duration. The
        // type picks the base duration, but the level always comes from the
        // SlowMotionPurchaseLevel key.
        float estimatedStartTime = Time.time; 
        float totalDuration = GetPowerUpDuration(powerUpType, PlayerPrefs.GetInt("SlowMotionPurchaseLevel", 0)); 

        return Mathf.Max(0f, (estimatedStartTime + totalDuration) - Time.time);
    }
}
