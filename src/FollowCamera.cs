using UnityEngine;

/// <summary>
/// Moves this object towards a point kept in the target's local space.
/// </summary>
public class FollowCamera : MonoBehaviour
{

    //defining the target to follow  
    public Transform Target;
    //setting the speed value  
    public float MoveSpeed;
    //defining the camera position postion x,y and z  
    public Vector3 desiredPos;

    Vector3 wantedpos = Vector3.zero;

    void LateUpdate()
    {
        //Calculating the desired position using Transform Point  
        wantedpos = Target.TransformPoint(desiredPos);
        // Lerp covers a share of the remaining gap each frame; at MoveSpeed 5 and 60 fps that is
        // about 8 percent.
        transform.position = Vector3.Lerp(transform.position, wantedpos, Time.deltaTime * MoveSpeed);

    }
}
