/*
 * Spins a rigidbody about its local X axis while Up or Down is held, and feeds the spin speed to a
 * shader property on another renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour {
    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    static class Uniforms {
        /// <summary>
        /// Caches the property ID so SetFloat skips a string lookup every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
 
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap so the wheel can reach 100 radians per second.
        m_Rigidbody.maxAngularVelocity = 100f;
    }
 
    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // The clamp below to ±0.25 is reached at 25 radians per second.
        var motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

        if (!motionVectorRenderer)
            return;

        motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
    }
}
