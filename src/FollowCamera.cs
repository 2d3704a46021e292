/*
 * Moves this object onto the player's position every frame, taking the player and camera from
 * GameCore at Start.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Transform player;
    public Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameCore.sharedCore.mainCamera;
        player = GameCore.sharedCore.player.transform;
    }

    /// <summary>
    /// LateUpdate runs after the player's Update, so the frame's final position is copied; rotation
    /// is left alone.
    /// </summary>
    private void LateUpdate()
    {
        if (player == null) return;
        
        transform.position = player.position;
        

    }

}
