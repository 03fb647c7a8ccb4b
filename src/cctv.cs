/*
 * Each frame turns the looker toward the player, but only while the two are more than 5.6 units
 * apart.
 */
using UnityEngine;

public class cctv : MonoBehaviour
{
    public GameObject looker;
    public GameObject cctv_camera;
    public GameObject player;


    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(looker.transform.position, player.transform.position) > 5.6f)
        {
            looker.transform.LookAt(player.transform);
        }
    }
}
