/*
 * Turns the footstep sound on only while no pause, settings, report or highscore screen is open, a
 * W, A, S or D key is held, the player is grounded and Left Shift is up; every other case turns it
 * off, and this is rechecked each frame.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    [SerializeField] AudioSource footstepsSound;
    [SerializeField] PauseManager pauseManager;

    // Update is called once per frame
    void Update()
    {
        if (pauseManager.isPaused == false && pauseManager.inSettings == false && pauseManager.inReport == false && pauseManager.inHighscore == false)
        {
            if(Input.GetKey(KeyCode.W) == true || Input.GetKey(KeyCode.D) == true || Input.GetKey(KeyCode.S) == true || Input.GetKey(KeyCode.A) == true)
            {
                // Needs an UnderwaterPlayerController on this same object; its isGrounded comes
                // from a downward raycast that hits a "Ground"-tagged collider.
                if(gameObject.GetComponent<UnderwaterPlayerController>().isGrounded == true)
                {
                    if (Input.GetKey(KeyCode.LeftShift) == true)
                    {
                        footstepsSound.enabled = false;
                    }

                    else
                    {
                        footstepsSound.enabled = true;
                    }
                }

                else
                {
                    footstepsSound.enabled = false;
                }
            }

            else
            {
                footstepsSound.enabled = false;
            }
        }

        else
        {
            footstepsSound.enabled = false;
        }
    }
}
