/*
 * Each physics step ramps the spin speed toward speed while rotating, or down at a fifth of that
 * rate otherwise, and turns the object about world up by that many degrees. Mower audio and
 * particles start when the speed leaves zero and stop when it returns to zero.
 */
using UnityEngine;

public class spin : MonoBehaviour {
    public float speed = 100f;
    private float currentSpeed;
    public bool rotating;
    public ParticleSystem grassParticles;
    public int particleEmisisonRateScale = 10;

    private float lastSpeed;

	void FixedUpdate () {
	    // At speed 100 and a 0.02 s step, accel is 8, so full speed is reached after 13 steps.
	    float accel = 4 * speed * Time.fixedDeltaTime;

        if (rotating)
            currentSpeed += accel;
        else
            currentSpeed -= accel * 0.2f;

        currentSpeed = Mathf.Clamp(currentSpeed, 0f, speed);

        // The ratio times the scale is rounded up and kept at least 1; for example, a ratio of 0.5
        // with scale 10 gives 5.
        grassParticles.emissionRate = Mathf.Clamp(Mathf.Ceil(currentSpeed / speed * particleEmisisonRateScale), 1f, 100f);

        transform.RotateAround(transform.position, Vector3.up, currentSpeed);

        if(lastSpeed == 0 && currentSpeed != 0)
        {
            FindObjectOfType<AudioManager>().PlayMowerAudio();

            grassParticles.gameObject.SetActive(true);
        }

        FindObjectOfType<AudioManager>().UpdateMowerBladeSpeed(((currentSpeed / speed) * 30f));

        if (currentSpeed == 0)
        {
            grassParticles.gameObject.SetActive(false);
            FindObjectOfType<AudioManager>().StopMowerAudio();
        }

        lastSpeed = currentSpeed;
        
    }
}
