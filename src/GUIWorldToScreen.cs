using UnityEngine;

/// <summary>
/// Keeps a UI object over a world object: while enabled, goTarget's position plus vLocal goes
/// through the main camera's viewport to the UI camera every frame.
/// </summary>
public class GUIWorldToScreen : MonoBehaviour
{
    public GameObject goTarget { get; set; }
    public Vector3 vLocal { get; set; }

    // After Update, so the target has already moved this frame.
    private void LateUpdate()
    {
        if (null == goTarget || null == Camera.main || null == UICamera.currentCamera)
            return;

        transform.position = GMath.GetWorldPos2UIPos(goTarget.transform.position + vLocal, transform.position, Camera.main, UICamera.currentCamera);
    }
}
