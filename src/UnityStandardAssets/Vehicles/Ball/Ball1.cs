using UnityEngine;

namespace UnityStandardAssets.Vehicles.Ball
{
    /// <summary>
    /// Moves the ball's rigidbody for BallUserControl: along the world-relative direction it is
    /// given, and up when the jump is pressed while the ball stands on something.
    /// </summary>
    public class Ball1 : MonoBehaviour
    {
        public float m_MovePower = 5; // speed along the move direction
        public float m_JumpPower = 2; // upward speed given by a jump
        private const float k_GroundRayLength = 1f; // how far below the centre the ground counts as under the ball
        private Rigidbody m_Rigidbody;

        private void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        public void Move(Vector3 moveDirection, bool jump)
        {
            Vector3 velocity = moveDirection * m_MovePower;
            velocity.y = m_Rigidbody.velocity.y;
            RaycastHit ground;
            // The ray starts inside the ball's own collider, which a ray passes by, so only what
            // lies beneath counts.
            if (jump && Physics.Raycast(new Ray(transform.position, -Vector3.up), out ground, k_GroundRayLength, ~0))
            {
                velocity.y = m_JumpPower;
            }
            m_Rigidbody.velocity = velocity;
        }
    }
}
