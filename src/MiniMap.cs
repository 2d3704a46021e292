/*
 * Rotates the minimap marker to match the player's facing.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {

    public Transform player;

    // Use this for initialization

    private void Start() {
        player = GameCore.sharedCore.player.transform;
    }

    // Update is called once per frame
    void Update() {
        if (player == null)
            return;

        // The forward x and z become the screen up, so the world ground plane maps onto the 2D UI.
        transform.up = new Vector2(player.forward.x, player.forward.z);
    }
}
