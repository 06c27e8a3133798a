using UnityEngine;

/// <summary>
/// Drives engine pitch from the single-player car's normalized speed.
/// </summary>
public class audioController : MonoBehaviour
{
    
    public AudioSource engineSound;
    public float minPitch = 0.5f;
    public float maxPitch = 4f;
    private float pitchFromCar;

    public CarController cc;

    // Start is called before the first frame update
    void Start()
    {
        engineSound.pitch = minPitch;
    }

    // Update is called once per frame
    void Update()
    {
        // The pitch equals the speed fraction but never drops below minPitch. Standstill gives
        // 0.5, and 0.72 gives 0.72.
        pitchFromCar = cc.carspeed;
        if(pitchFromCar< minPitch)
        {
            engineSound.pitch = minPitch;
        }
        else
        {
            engineSound.pitch = pitchFromCar;
        }

    }
}
