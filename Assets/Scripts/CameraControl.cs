/*
 * Orbits the camera around the world origin. A drag turns it about a tracked up axis and about the
 * horizontal axis across the view, and a double-click restores the pose saved at Start.
 * EnableUserControl and DisableUserControl toggle the component, and Unity does not call OnGUI on
 * a disabled component.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    public float v0 = 5;
    public float sensitivity = 0.1f; 
    public float cellularFactorH = 3;
    public float cellularFactorV = -3;
    private Vector3 initialPosition;
    private Quaternion initialRotation;
    private Vector3 verticalAxis = Vector3.up;
    private float sensitivityH;
    private float sensitivityV;  
    
    void Start() {
        //This is the startup view of the camera – adjust to your liking. 
        transform.RotateAround(Vector3.zero, Vector3.right, v0);
        initialPosition = transform.position;
        initialRotation = transform.rotation;
        sensitivityH = cellularFactorH * sensitivity;
        // The negative vertical factor reverses the vertical drag direction relative to the
        // horizontal one.
        sensitivityV = cellularFactorV * sensitivity;
    }

    void OnGUI() {
        Event currentEvent = Event.current;

        if (currentEvent.type == EventType.mouseDown
         && currentEvent.clickCount >= 2) {
            ResetView();
            return;
        }

        if (currentEvent.type == EventType.mouseDrag) {
            // Update local vertical axis
            Vector3 localRotationalAxis = Vector3.Cross(transform.position, verticalAxis);
            verticalAxis = Vector3.Cross(localRotationalAxis, transform.position);
            // Calculate rotation
            float deltaX = Event.current.delta.x * sensitivityH;
            transform.RotateAround(Vector3.zero, verticalAxis, deltaX);
            float deltaY = Event.current.delta.y * sensitivityV;
            transform.RotateAround(Vector3.zero, localRotationalAxis, deltaY);
        }
    }

    void ResetView() {
        transform.position = initialPosition;
        transform.rotation = initialRotation;
        // Resets the tracked axis too; otherwise the next drag would start from the old tilted up
        // axis.
        verticalAxis = Vector3.up;
    }

    void EnableUserControl() {
        enabled = true;
    }

    void DisableUserControl() {
        enabled = false;
    }
}
