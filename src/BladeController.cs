/*
 * Moves and turns the mower from one touch in the bottom fifth of the screen: holding there
 * accelerates, and the touch's horizontal position steers. Each physics step sets speed, averages
 * steering, clamps the next position inside the plane's bounds and spins the blade only while
 * cutting and moving.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class BladeController : MonoBehaviour
{
    public float speed = 3.0f;
    private Vector3 velocity = Vector3.zero;

    public spin spinningBlade; // the script attached to the blade so i can set the rotating value
    private Vector3 acceleration; // throttle
    public Collider plane;
    private float rotVelocity;

    [Range(0,1)]
    public float deadzonePercent = 0.1f;

    public float maxTurnSpeed = 30f;

    [Range(0,1)]
    public float normAccelRate = 0.9f;

    public bool cuttingEnabled = true;

    public float velocityMag;

    private Slider navigationSlider;

    private int historySize = 20;
    private List<float> rotSpeedHistory = new List<float>();

    // Use this for initialization
    void Start()
    {
        //try not to drop below 30 past the first few seconds
        Application.targetFrameRate = 60;

        navigationSlider = GameObject.Find("NavigationSlider").GetComponent<Slider>();
    }

    void FixedUpdate()
    {
        float normalizeX = 0;
        if (Input.touchCount > 0 && Input.GetTouch(0).position.y < (Screen.height * 0.2))
        {
            velocityMag += speed * normAccelRate * Time.fixedDeltaTime;
            // Maps touch x to +1 at the left edge, 0 at the centre and -1 at the right edge.
            normalizeX = (Screen.width - (Input.GetTouch(0).position.x * 2)) / Screen.width;
        }
        else
        {
            velocityMag -= normAccelRate * speed * Time.fixedDeltaTime;
        }

        navigationSlider.value = (-normalizeX + 1) / 2;
        UpdateSteering(normalizeX);
        velocityMag = Mathf.Clamp(velocityMag, 0, speed);
        // The ease input is 0 for normalizeX magnitudes up to 0.5, that is touches within a
        // quarter screen width of centre, and rises to 1 at either edge.
        velocityMag *= 1 - Easings.ExpoEaseIn(0, 1, Mathf.Clamp01((Mathf.Abs(normalizeX) - 0.5f) / 0.5f));
        velocity = transform.forward * velocityMag;

        Vector3 pos = transform.position + velocity * speed * Time.fixedDeltaTime;
        Bounds area = plane.GetComponent<Collider>().bounds;
        // Expand(-3) shrinks each side by 1.5 units, keeping the mower that far inside the plane.
        area.Expand(-3);

        pos.x = Mathf.Clamp(pos.x, area.min.x, area.max.x);
        pos.z = Mathf.Clamp(pos.z, area.min.z, area.max.z);
        GetComponent<Rigidbody>().MovePosition(pos);

        spinningBlade.rotating = cuttingEnabled && Mathf.Abs(velocityMag) > 0;
    }

    public void SetBladeHeight(float newHeight)
    {
        spinningBlade.transform.position = new Vector3(spinningBlade.transform.position.x, newHeight * 2, spinningBlade.transform.position.z);
    }

    private void UpdateSteering(float normTouchPos)
    {
        // Dropping the oldest entry first holds the history at 20 samples, giving a moving average
        // over the last 20 physics steps; the list is never empty when averaged.
        if (rotSpeedHistory.Count == historySize) {
            rotSpeedHistory.RemoveAt(0);
        }

        if (Mathf.Abs(normTouchPos) > deadzonePercent)
        {
            rotSpeedHistory.Add(maxTurnSpeed * -normTouchPos);
        } else
        {
            rotSpeedHistory.Add(0);
        }

        rotVelocity = rotSpeedHistory.Average();
        rotVelocity = Mathf.Clamp(rotVelocity, -maxTurnSpeed, maxTurnSpeed);

        // The rate is in degrees per second; a held touch at the left edge ramps to -30 over 20
        // steps.
        transform.RotateAround(transform.position, Vector3.up, rotVelocity * Time.fixedDeltaTime);
    }
}
