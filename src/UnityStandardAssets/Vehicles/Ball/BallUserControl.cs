using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Ball
{
    public class BallUserControl : MonoBehaviour
    {
        private Ball1 ball; // the ball controlled by this user input
        private Vector3 move; // the world-relative desired move direction, calculated from the camForward and user input
        private Transform cam; // A reference to the main camera in the scenes transform
        private Vector3 camForward; // The current forward direction of the camera
        private bool jump; // whether the jump button is currently pressed

        private void Awake()
        {
            // Set up the reference.
            ball = GetComponent<Ball1>();

            // get the transform of the main camera
            if (Camera.main != null)
            {
                cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Ball needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                
            }
        }


        private void Update()
        {
            // Get the axis and jump input.
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
            jump = CrossPlatformInputManager.GetButton("Jump");

            // calculate move direction
            if (cam != null)
            {
                // calculate camera relative direction to move:
                camForward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
                // Normalizing gives diagonal and partial input the same unit length. Zero input
                // stays zero.
                move = (v*camForward + h*cam.right).normalized;
            }
            else
            {
                // we use world-relative directions in the case of no main camera
                move = (v * Vector3.forward + h * Vector3.right).normalized;
            }

        }


        private void FixedUpdate()
        {
            // pass the input to the ball
            ball.Move(move, jump);
            // Cleared after each physics step. Update sets it again every frame while the button
            // is held.
            jump = false;
        }
    }
}
