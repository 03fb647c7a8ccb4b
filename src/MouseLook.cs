/*
 * Locks the cursor and turns mouse motion into first-person looking: vertical motion pitches this
 * transform, horizontal motion yaws playerBody, and playerCanLookAround gates both.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float mouseSensitivity = 100f;

    public Transform playerBody;

    public bool playerCanLookAround = true;

    float xRotation = 0f;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;
        if (playerCanLookAround)
        {
            // Subtracting makes upward mouse motion tilt the view up; e.g. Mouse Y 0.5 × 100 ×
            // 0.02 s lowers xRotation by 1 degree, then the clamp keeps it within ±90.
            xRotation -= mouseY;
            xRotation = Mathf.Clamp(xRotation, -90f, 90f);

            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
            playerBody.Rotate(Vector3.up * mouseX);
        }
        
    }
}
