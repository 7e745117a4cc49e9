using UnityEngine;
using vp_FPSamples;
/// <summary>
/// Follows the player until Speed is called. After that it drifts forward on its own from the crash
/// point.
/// </summary>
public class CameraController : MonoBehaviour
{
    static CameraController _instance;

    public static CameraController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<CameraController>();
            }

            return _instance;
        }
    }

    Transform aim;

    bool isCrash;
    float speed;
    GameObject driftPoint;
    float crashpoint;
    public Vector3 outlength;
    // Use this for initialization
    void Start()
    {
        aim = GameObject.FindGameObjectWithTag("Player").transform;
        // Empty helper object. After a crash it is moved forward and the camera trails 9 units
        // behind its z.
        driftPoint = new GameObject();
    }

    void FixedUpdate()
    {
        Position();
    }

    void Update()
    {

    }

    void Position()
    {
        if (!isCrash)
        {
            // y and z track the player plus the outlength offset; x stays at the offset.
            transform.position = new Vector3(
                outlength.x,
                aim.position.y + outlength.y,
                aim.position.z + outlength.z);
        }
        else
        {
            // The 0.1 is added after the multiply, so driftPoint advances at least 0.1 per step
            // even at speed 0.
            driftPoint.transform.Translate(Vector3.forward * (Time.deltaTime * speed+0.1f));
            transform.position = new Vector3(
                transform.position.x,
                transform.position.y,
                driftPoint.transform.position.z-9f);
        }

    }

    /// <summary>
    /// z is where the drift starts. spd is its forward speed.
    /// </summary>
    public void Speed(float spd,float z)
    {
        isCrash = true;
        speed = spd;
        driftPoint.transform.position = new Vector3(
               0,
               0,
               z);
        crashpoint = z;
    }

}
