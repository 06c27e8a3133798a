/*
 * Camera rig that trails the player: each LateUpdate, after the cars have moved, it eases toward a
 * point 3 up and 7 behind in the player's local space and eases its rotation to face the player.
 */
using UnityEngine;

public class followPlayer : MonoBehaviour
{

    public GameObject player;
    public GameObject child;

    Vector3 offset = new Vector3(0f,3f,-7f);

    public float speed = 15f;
    public float rotationSpeed = 15f;

    // Use this for initialization
    void Start()
    {

    }

    void LateUpdate()
    {
        Vector3 pos = player.transform.TransformPoint(offset);
        transform.position = Vector3.Lerp(transform.position, pos, speed*Time.deltaTime);
        
        Quaternion lookAtRotation = Quaternion.LookRotation(player.transform.position - transform.position);
        transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, rotationSpeed*Time.deltaTime);
    }
}
