/*
 * Drives one of two local cars, told apart by inputID suffixes on the axis names. Update gates
 * only throttle on canControl, while steering, carspeed and snapping the body onto the detached
 * Rigidbody continue, and FixedUpdate handles the ground raycast and force. The second finish-line
 * crossing reports this player to guiHandlerMultiplayer, which stops both cars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class carMultiplayer : MonoBehaviour
{
    public string inputID;

    public float forwardAccel = 8f, reverseAccel = 4f, maxSpeed = 50f, turnStrength = 180f, dragGround = 3f, gravityForce = 10f, groundRayLength = .5f, maxWheelTurn = 25f, maxEmissionValue = 25f;

    private int lap=0;
    public Rigidbody theRB;
    /// <summary>
    /// Public so guiHandlerMultiplayer can stop this car when either player wins.
    /// </summary>
    public bool canControl=true;

    private float speedInput, turnInput;

    private bool grounded;
    public LayerMask groundMask;
    public Transform groundRayPoint;

    public Transform leftFrontWheel, rightFrontWheel;

    public ParticleSystem[] dustTrail;
    private float emissionRate;

    private AudioSource engineSound;

    /// <summary>
    /// Found in Start through the guiMp tag; without that tagged object, Start throws.
    /// </summary>
    private guiHandlerMultiplayer guiHandler;
    public float carspeed;

    public Text Lap;
    // Start is called before the first frame update
    void Start()
    {
        guiHandler = (GameObject.FindGameObjectWithTag("guiMp")).GetComponent<guiHandlerMultiplayer>();
        theRB.transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        speedInput = 0f;

        if (canControl)
        {
            if (Input.GetAxis("Vertical"+inputID) > 0)
            {
                speedInput = Input.GetAxis("Vertical"+inputID) * forwardAccel * 1000f;
            }
            else if (Input.GetAxis("Vertical"+inputID) < 0)
            {
                // With canControl false, speedInput stays 0, so FixedUpdate adds no drive force.
                speedInput = Input.GetAxis("Vertical"+inputID) * reverseAccel * 1000f;
            }
        }
        // Computed even after the race ends, so the engine pitch in audioControllerMp still
        // follows the rolling car.
        carspeed = (theRB.velocity.magnitude*3.6f)/maxSpeed;
        turnInput = Input.GetAxis("Horizontal"+inputID);

        if (grounded)
        {
            // Steering reads the vertical axis directly, so it still works after a win.
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0f, turnInput * turnStrength * Time.deltaTime * Input.GetAxis("Vertical"+inputID), 0f));
        }

        leftFrontWheel.localRotation = Quaternion.Euler(leftFrontWheel.localRotation.eulerAngles.x, (turnInput * maxWheelTurn) - 180, leftFrontWheel.localRotation.eulerAngles.z);
        rightFrontWheel.localRotation = Quaternion.Euler(rightFrontWheel.localRotation.eulerAngles.x, (turnInput * maxWheelTurn), rightFrontWheel.localRotation.eulerAngles.z);

        // The body follows the Rigidbody, which Start unparented.
        transform.position = theRB.transform.position;
        if(lap ==2)
        {
            // Reported every frame while lap equals 2; for example, inputID 1 shows "Player1 won".
            guiHandler.setYouWon("Player"+inputID);
            canControl = false;
        }
        if (Input.GetKey("escape"))
        {
            SceneManager.LoadScene("mainMenu");
        }




    }

    private void FixedUpdate()
    {
        grounded = false;

        RaycastHit hit;

        if (Physics.Raycast(groundRayPoint.position, -transform.up, out hit, groundRayLength, groundMask))
        {
            grounded = true;

            transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
        }

        emissionRate = 0f;

        if (grounded)
        {
            theRB.drag = dragGround;
            if (Mathf.Abs(speedInput) > 0)
            {
                theRB.AddForce(transform.forward * speedInput);
                emissionRate = maxEmissionValue;
            }
        }
        else
        {
            theRB.drag = .1f;
            // When airborne, low drag and a downward push of gravityForce × 100 replace ground
            // drag.
            theRB.AddForce(Vector3.up * -gravityForce * 100);
            
        }

        foreach (ParticleSystem part in dustTrail)
        {
            var emissionModule = part.emission;
            emissionModule.rateOverTime = emissionRate;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Matched by object name; lap goes from 0 to 1 to 2, so the second crossing wins.
        if (other.gameObject.name== "finishLine")
        {
            lap++;
            Lap.text = "Lap:" + lap;
        }
    }
}
