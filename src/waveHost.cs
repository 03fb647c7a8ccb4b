/*
 * Slides sea along world X at velocity units per second and snaps it back to its starting position
 * whenever a collider on layer 7 enters this object's trigger.
 */
using Unity.VisualScripting;
using UnityEngine;

public class waveHost : MonoBehaviour
{
    public GameObject sea;
    public float velocity;
    Vector3 originalPosition;
    void Update()
    {
        sea.transform.position += Vector3.right * Time.deltaTime * velocity;
    }
    void Start()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        originalPosition = sea.transform.position;
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 7)
        {
            sea.transform.position = originalPosition;
        }
    }
}
