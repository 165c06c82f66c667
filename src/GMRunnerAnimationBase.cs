using UnityEngine;

/// <summary>
/// Base for runner-game objects that scroll toward the camera. Subclasses override one of the Play
/// overloads to receive the context and call Move each frame.
/// </summary>
public abstract class GMRunnerAnimationBase : MonoBehaviour
{
    public virtual void Play(GMRunnerContext context)
    {
    }

    public virtual void Play(GMRunnerContext context, GMRunnerConstant.ITEM item)
    {
    }

    public void Move(float speed)
    {
        Vector3 position = this.transform.localPosition;
        // Each call lowers z by speed plus deltaTime. At 60 fps and a speed of 0.03 that is about
        // 0.047 per frame, until z passes -14 and the object is destroyed.
        if (position.z >= -14)
        {
            position.z -= (speed + Time.deltaTime);
            this.transform.localPosition = position;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
