// Working replacement for the first-person look helper that the player controller uses (outside
// code, not in the first commit): written from its callers in RigidbodyFirstPersonController.
using System;
using UnityEngine;

/// <summary>
/// Turns the body around its up axis by "Mouse X" and the camera around its right axis by
/// "Mouse Y", the camera's pitch kept between MinimumX and MaximumX degrees.
/// </summary>
[Serializable]
public class MouseLook
{
    public float XSensitivity = 2f;
    public float YSensitivity = 2f;
    public float MinimumX = -90f;
    public float MaximumX = 90f;

    float yaw, pitch;

    public void Init(Transform character, Transform camera)
    {
        yaw = character.localEulerAngles.y;
        pitch = Signed(camera.localEulerAngles.x);
    }

    public void LookRotation(Transform character, Transform camera)
    {
        yaw += Input.GetAxis("Mouse X") * XSensitivity;
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * YSensitivity, MinimumX, MaximumX);
        character.localRotation = Quaternion.Euler(0f, yaw, 0f);
        camera.localRotation = Quaternion.Euler(pitch, 0f, 0f);
    }

    static float Signed(float angle) => angle > 180f ? angle - 360f : angle;
}
