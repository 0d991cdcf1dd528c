/*
 * Spins the object each frame around the chosen axis, or around all three axes at once.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
  public RotationAxis axis = RotationAxis.All;
  public float speedRot = 0.3f;

  private void Update(){
    // Transform.Rotate takes degrees, so speedRot is in degrees per second. The default of 0.3
    // turns 0.3 degrees each second.
    var speed = Time.deltaTime * speedRot;
    switch(axis) {
      case RotationAxis.All:
      // Any unlisted enum value falls into the All branch.
      default:
        transform.Rotate(new Vector3(speed, speed, speed));
        break;
      case RotationAxis.X:
        transform.Rotate(new Vector3(speed, 0f, 0f));
        break;   
      case RotationAxis.Y:
        transform.Rotate(new Vector3(0f, speed, 0f));
        break;   
      case RotationAxis.Z:
        transform.Rotate(new Vector3(0f, 0f, speed));
        break;
    }
  }

  public enum RotationAxis { All, Y, X, Z }
}
