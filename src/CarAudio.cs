/*
 * Keeps the engine pitch in step with the car's horizontal speed on every physics step, and plays
 * crash and gift sounds when asked. The singleton and the Rigidbody2D it reads are both set in
 * Awake.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour
{
    public static CarAudio singleton;

    // Public variables
    public AudioSource engineSound;
    public AudioSource crashSound;
    public AudioSource giftSound;

    // Private variables
    private float enginePitch;

    // Constants
    const float LowPitch = 0.1f;
    const float HighPitch = 2.3f;
    const float SpeedToRevs = 0.2f;
    const float maxCrashVelocity = 11.6f;
    const float minCrashVelocity = 2.0f;

    // Cached variables
    private Vector3 carVelocity;
    private Rigidbody2D carRigidbody;

    void Awake(){
        if (singleton == null) {
            singleton = this;
        }

        carRigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        carVelocity = carRigidbody.velocity;
        float speedFactor = Mathf.Abs(carRigidbody.velocity.x);
        float revFactor = speedFactor * SpeedToRevs;
        // Examples: a speed of 5 gives a pitch of 1.0, a speed of 20 gives 4.0, which is clamped
        // to 2.3, and a car at rest is clamped up to 0.1.
        engineSound.pitch = Mathf.Clamp(revFactor, LowPitch, HighPitch);
    }
    public void playCrashSound(float crashVelocity) {
        if (crashVelocity > minCrashVelocity){
            // Examples: an impact at 5.8 plays at volume 0.5, and any impact at 11.6 or more plays
            // at full volume. Impacts at 2.0 or below make no sound.
            float crashPercent = Mathf.Clamp01(crashVelocity / maxCrashVelocity);
            crashSound.volume = crashPercent;
            crashSound.Play();
        }
    }
    public void PauseEngineSound() {
        engineSound.Pause();
    }

    public void PlayEngineSound() {
        engineSound.UnPause();
    }

    public void PlayGiftSound() {
        giftSound.Play();
    }
}
