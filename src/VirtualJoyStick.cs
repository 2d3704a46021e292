/*
 * On-screen joystick. A drag sets the move direction on the ground and the speed from the drag's
 * length; letting go stops it and puts the speed back to full for the arrow keys.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VirtualJoyStick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public Vector3 axis = Vector3.zero;
    public float power = 1;

    // A drag this far from the centre, in screen pixels, gives full speed.
    [SerializeField]
    float radius = 100f;

    public void OnDrag(PointerEventData eventData) {
        Vector2 _drag = eventData.position - (Vector2)transform.position;

        // Screen up becomes forward on the ground.
        axis = new Vector3(_drag.x, 0, _drag.y).normalized;

        power = _drag.magnitude / radius;
        if (power > 1)
            power = 1;
    }

    public void OnPointerUp(PointerEventData eventData) {
        axis = Vector3.zero;
        power = 1;
    }
}
