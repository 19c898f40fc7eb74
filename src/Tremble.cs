using UnityEngine;

/// <summary>
/// When started, shakes the object every frame for 20 seconds, then closes its last circle, stops
/// and re-arms.
/// </summary>
public class Tremble : MonoBehaviour
{
    private int angle;
    public bool startTremble = false;
    private float timer = 20.0f;//定时器

    // Update is called once per frame
    void Update()
    {
        if (startTremble)
        {
            timer -= Time.deltaTime;
            // Past 20 seconds the shake runs on until its circle closes, which puts the object back
            // where it started.
            if (timer > 0.0f || angle != 0)
            {
                StartTremble();
            }
            else
            {
                // The timer is reset so the next start shakes for the full 20 seconds again.
                timer = 20.0f;
                startTremble = false;
            }
        }
    }

    void StartTremble(float radius = 20.0f, float time = 1.0f)
    {
        if (time <= 0.0f)
            return;
        if (time > 0.0f)
        {
            float m, n;
            // The offset adds to the current position and is not centred on a fixed point, so the
            // object drifts along a 20-unit circle.
            m = transform.position.x + radius * Mathf.Sin(angle * Mathf.PI / 180);
            n = transform.position.y + radius * Mathf.Cos(angle * Mathf.PI / 180);
            // The angle steps 45 degrees per frame, so one full circle takes 8 frames.
            angle = (angle + 45) % 360;
            gameObject.transform.position = new Vector3(m, n, transform.position.z);
            // time is a local parameter reset to 1 on each call, so this decrement has no effect
            // on later calls.
            time -= Time.deltaTime;
        }
        else
        {
            angle = 0;
        }
    }
}
