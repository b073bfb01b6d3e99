/*
 * Orbits the camera around a target at a fixed distance and turns it slowly on its own until the
 * user drags. A drag moves the target angles. Update eases the actual angles toward those targets,
 * then eases the transform toward the resulting orbit position and rotation, so every change is
 * smoothed. Each drag pauses auto-rotation for delay seconds (five), after which yaw drifts again
 * at speed degrees per second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOrbitImproved : MonoBehaviour
{
    public bool useTouch = true;
    public bool autoRotate = true;
    public Transform target;

    [Space]
    public float distance = 1.5f;

    [Space]
    public float speed = 175f;
    [Space]
    public float rotateSpeedX = 1f;
    public float rotateSpeedY = 1f;
    [Space]
    public int yMinLimit = 10;
    public int yMaxLimit = 80;
    [Space]
    public Vector3 offsetRotation = Vector3.zero;
    private float delay = 5f;
    [Space]
    public int yStart;
    private float lastDist;
    private float curDist;
    /// <summary>
    /// x and y are the smoothed yaw and pitch. targetX and targetY are where they are heading.
    /// </summary>
    private float x;
    private float targetX;
    private float y;
    private float targetY;
    private Touch touch;
    private bool isManualRotate;
    private float startTime;
    private float endTime;
    private Vector3 initialAngles;

    public bool UseTouch
    {
        get
        {
            return useTouch;
        }
        set
        {
            useTouch = value;
        }
    }

    public bool AutoRotate
    {
        get
        {
            return autoRotate;
        }
        set
        {
            autoRotate = value;
        }
    }

    private void Start()
    {
        initialAngles = transform.eulerAngles;
        Reset();
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    public void SetAngle(Vector2 angle)
    {
        // Each axis goes through GetTargetAngle, so a jump of more than 180 degrees is normalised
        // into 0 to 360.
        targetX = GetTargetAngle(targetX, angle.x);
        targetY = GetTargetAngle(targetY, angle.y);
    }

    public void Reset()
    {
        x = initialAngles.y;
        targetX = x;
        y = initialAngles.x;
        targetY = y;
    }

    private float GetTargetAngle(float current, float target)
    {
        // For example, current 10 and target 200 give a gap of 190, so the result is (200+360)%360
        // = 200. Current 10 and target -20 give a gap of 30, so -20 is returned unchanged.
        if (Mathf.Abs(current - target) > 180f)
        {
            return (target + 360f) % 360f;
        }
        return target;
    }

    private void Update()
    {
        if (!target || !GetComponent<Camera>())
        {
            return;
        }
        if (!isManualRotate && autoRotate)
        {
            targetX += speed * Time.deltaTime;
        }
        else
        {
            // startTime begins at the time recorded by ManualRotate and grows by deltaTime until
            // it passes endTime, which was set delay seconds later. Manual mode therefore lasts
            // about delay seconds of game time.
            startTime += Time.deltaTime;
            if (startTime > endTime)
            {
                isManualRotate = false;
            }
        }
        targetY = ClampAngle(targetY, yMinLimit, yMaxLimit);
        // A lerp factor of deltaTime*10 closes a share of the remaining gap each frame. At 60 fps
        // that is about 0.167, roughly 17% per frame.
        x = Mathf.Lerp(x, targetX, Time.deltaTime * 10f);
        y = Mathf.Lerp(y, targetY, Time.deltaTime * 10f);
        Quaternion rotation = Quaternion.Euler(y, x, 0f);
        // The camera sits distance units back along the rotated forward axis from the target. At
        // yaw 0 and pitch 0 with distance 1.5, that is 1.5 units toward -z of the target.
        Vector3 position = rotation * new Vector3(0f, 0f, -distance) + target.position;
        // offsetRotation is added in Euler angles on top of the orbit rotation.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotation.eulerAngles + offsetRotation), Time.deltaTime * 10f);
        transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * 10f);
    }

    private void ManualRotate()
    {
        isManualRotate = true;
        startTime = Time.timeSinceLevelLoad;
        endTime = Time.timeSinceLevelLoad + delay;
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        // One full turn is folded, then the result is clamped to the pitch limits (10 to 80 by
        // default).
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    public void OnDrag(BaseEventData data)
    {
        // Expects a PointerEventData. The delta is scaled by deltaTime and the per-axis speeds,
        // and a positive vertical delta lowers the target pitch.
        PointerEventData pointerEventData = data as PointerEventData;
        targetX += pointerEventData.delta.x * Time.deltaTime * rotateSpeedX;
        targetY -= pointerEventData.delta.y * Time.deltaTime * rotateSpeedY;
        targetY = Mathf.Clamp(targetY, yMinLimit, yMaxLimit);
        ManualRotate();
    }
}
