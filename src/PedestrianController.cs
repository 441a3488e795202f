/*
 * Drives an animated pedestrian from car-style AI output: Start registers two callbacks on the
 * TSTrafficAI on the same object, OnAIUpdate turns throttle, brake and steering into a speed and
 * direction, and Update passes them each frame to a Locomotion built around the Animator.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour
{
    protected Animator animator;
    private float speed;
    public float direction;
    private Locomotion locomotion;
    private Rigidbody body;

    private void Start()
    {
        body = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        locomotion = new Locomotion(animator);

        var AI = GetComponent<TSTrafficAI>();
        AI.OnUpdateAI = OnAIUpdate;
        AI.UpdateCarSpeed = UpdateSpeed;
    }
    private void UpdateSpeed(out float carSpeed)
    {
        carSpeed = body.velocity.z;
    }
    private void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
    {
        // Throttle 0.8 and brake 0.3 give 0.5; any brake above throttle gives 0.
        speed = Mathf.Clamp01(throttle - brake);
        direction = steering;
    }
    private void Update()
    {
        if (animator)
        {
            if (body.constraints!=(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ))
            {
                body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
            // Steering 0.5 is passed as 22.5.
            locomotion.Do(speed, 45 * direction);
        }
    }
}
