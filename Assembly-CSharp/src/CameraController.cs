/*
 * Keeps the camera on the radial line from centerPoint through the player, at its Start distance
 * from centerPoint and at the player's starting height, looking at (0, -1, 0). DelayStop swaps the
 * followed target for a proxy that keeps circling the origin at radius R while its speed eases to
 * zero over delayTime. Each frame the proxy's flattened position is written to the cube material's
 * _Player vector. When the time runs out, isGameover is set and Update stops moving the camera.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
    public Transform player;
    public Vector3 centerPoint;

    public bool isGameover;

    public float speed;

    public float minSpeed;
    public float maxSpeed;
    public float minDistant;
    public float maxDistant;

    public float distantY;

    public float delayTime;
    public float R;
    public float playerSpeed;

    public Material cubeMat;

    Vector3 look;
    float playerY;
    Vector3 direct;
    float distance;

    void Start()
    {
        distance = (transform.position - centerPoint).magnitude;
        playerY = player.position.y;
        look = Vector3.zero - Vector3.up;
    }

    void Update()
    {
        if (!isGameover)
        {
            Move();
        }
    }

    public void DelayStop()
    {
        StartCoroutine(WaitStop());
    }

    void Move()
    {
        Vector3 newPos = new Vector3(player.position.x, playerY, player.position.z);

        direct = (newPos - centerPoint).normalized;

        // Example: centerPoint (0, 2, 0), starting height 2, distance 10 and player at (3, y, 4)
        // give direct (0.6, 0, 0.8) and a camera at (9, 2, 12).
        transform.position = newPos + direct * distance;

        transform.LookAt(look);
    }

    IEnumerator WaitStop()
    {
        GameObject facePlayer = new GameObject();
        facePlayer.transform.position = player.position;

        // From here on, Move follows the proxy, so the real player's motion no longer moves the
        // camera.
        player = facePlayer.transform;

        float currentPlayerSpeed = playerSpeed;

        float timer = 0;

        while (timer < delayTime)
        {
            timer += Time.deltaTime;
            // currentPlayerSpeed keeps the starting value, so with playerSpeed 10 and delayTime 2
            // the speed is 5 at timer 1. Lerp clamps, so playerSpeed ends at 0.
            playerSpeed = Mathf.Lerp(currentPlayerSpeed, 0, timer / delayTime);
            Vector3 pos0 = new Vector3(facePlayer.transform.position.x, 0, facePlayer.transform.position.z).normalized;
            facePlayer.transform.position = new Vector3(pos0.x * R, facePlayer.transform.position.y, pos0.z * R);
            Vector3 directOnLand = Quaternion.Euler(0, -90, 0) * pos0;
            Vector3 translate = new Vector3(directOnLand.x * playerSpeed * Time.deltaTime, 0, directOnLand.z * playerSpeed * Time.deltaTime);
            facePlayer.transform.Translate(translate, Space.World);
            Vector3 facePos = new Vector3(facePlayer.transform.position.x, 0, facePlayer.transform.position.z);
            cubeMat.SetVector("_Player", facePos);
            yield return null;
        }

        isGameover = true;
    }
}
