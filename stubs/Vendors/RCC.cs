// Replacement for the RCC car controller asset, small but working: speed follows the gas pedal, enter/exit, a following camera.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the car by moving its transform each frame from a speed that eases toward the gas pedal's
/// share of maxspeed, unlike Realistic Car Controller, which drives the car through wheel colliders
/// on a rigidbody. Enter gives the car control and hands it the first live camera from
/// RCC_Camera.all. Exit takes control back, zeroes the pedal, puts the player back and hides that
/// camera. The camera follows the car in LateUpdate, after the car has moved.
/// </summary>
public class RCC_Settings : ScriptableObject
{
    public enum ControllerType { Keyboard, Mobile, XBox360One, Custom }

    static RCC_Settings instance;

    public ControllerType controllerType;
    public bool autoReverse = true;
    public float UIButtonSensitivity = 3f;
    public float gyroSensitivity = 2.5f;

    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (RCC_Settings)CreateInstance(typeof(RCC_Settings));
            }
            return instance;
        }
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum IndicatorsOn { Off, Right, Left, All }

    public bool canControl;
    public bool engineRunning = true;
    public float speed;
    public float maxspeed = 220f;
    public float engineRPM;
    public float minEngineRPM = 800f;
    public float maxEngineRPM = 7000f;
    // Stand-in only: the gas pedal (0..1) that the host sets, and how fast speed follows it (km/h per second).
    public float gasInput;
    public float acceleration = 10f;
    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;
    public bool useDamage = true;

    public event Action<IndicatorsOn> onIndicatorsChanged;

    IndicatorsOn indicators;

    public IndicatorsOn indicatorsOn
    {
        get { return indicators; }
        set
        {
            if (indicators != value)
            {
                indicators = value;
                onIndicatorsChanged?.Invoke(value);
            }
        }
    }

    public void StartEngine()
    {
        engineRunning = true;
        Debug.Log("RCC: " + name + " engine started");
    }

    public void KillEngine()
    {
        engineRunning = false;
        Debug.Log("RCC: " + name + " engine killed");
    }

    void Update()
    {
        // Speed moves toward the pedal's share of maxspeed; without gas, engine or control it falls to 0.
        float target = engineRunning && canControl ? Mathf.Clamp(gasInput, 0f, 1f) * maxspeed : 0f;
        float step = acceleration * Time.deltaTime;
        speed += Mathf.Clamp(target - speed, -step, step);
        transform.position += transform.forward * (speed / 3.6f * Time.deltaTime);
        engineRPM = engineRunning ? Mathf.Lerp(minEngineRPM, maxEngineRPM, speed / maxspeed) : 0f;
    }
}

public class RCC_EnterExitCar : MonoBehaviour
{
    public bool isPlayerIn;
    public Transform getOutPosition;

    GameObject player;
    RCC_Camera carCamera;

    public void Enter(GameObject player)
    {
        this.player = player;
        player.SetActive(false);
        RCC_CarControllerV3 car = GetComponent<RCC_CarControllerV3>();
        car.canControl = true;
        carCamera = RCC_Camera.all.Find(camera => camera != null);
        if (carCamera != null)
        {
            carCamera.playerCar = car;
            carCamera.gameObject.SetActive(true);
        }
        isPlayerIn = true;
        Debug.Log("RCC: player in " + name);
    }

    public void Exit()
    {
        RCC_CarControllerV3 car = GetComponent<RCC_CarControllerV3>();
        car.canControl = false;
        car.gasInput = 0f;
        if (player != null)
        {
            Transform at = getOutPosition != null ? getOutPosition : transform;
            player.transform.position = at.position;
            player.transform.rotation = at.rotation;
            player.SetActive(true);
        }
        if (carCamera != null)
        {
            carCamera.gameObject.SetActive(false);
        }
        isPlayerIn = false;
        Debug.Log("RCC: player out of " + name);
    }
}

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, FPS, WHEEL, FIXED, CINEMATIC, TOP }

    // Every camera that woke, hidden ones too.
    internal static readonly List<RCC_Camera> all = new List<RCC_Camera>();

    public static event Action<RCC_Camera, CameraMode> onCameraChanged;

    public CameraMode cameraMode;
    public RCC_CarControllerV3 playerCar;
    public float orbitX;

    void Awake()
    {
        all.Add(this);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    // The mobile set: TPS, FPS, WHEEL, FIXED, then TPS again.
    public void NextCameraMode()
    {
        cameraMode = cameraMode >= CameraMode.FIXED ? CameraMode.TPS : cameraMode + 1;
        onCameraChanged?.Invoke(this, cameraMode);
    }

    public void OnDrag(BaseEventData data)
    {
        orbitX += ((PointerEventData)data).delta.x;
    }

    void LateUpdate()
    {
        if (playerCar == null)
        {
            return;
        }
        Transform car = playerCar.transform;
        Quaternion look = car.rotation * Quaternion.Euler(0f, orbitX, 0f);
        Vector3 offset;
        switch (cameraMode)
        {
            case CameraMode.FPS: offset = new Vector3(-0.35f, 1.1f, 0.1f); break;
            case CameraMode.WHEEL: offset = new Vector3(1.1f, 0.4f, 1.3f); break;
            default: offset = new Vector3(0f, 2f, -6f); break;
        }
        transform.position = car.position + look * offset;
        transform.rotation = look;
    }
}
