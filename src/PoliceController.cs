/*
 * Drives a vehicle through two WheelJoint2D motors. SetCarDirection picks forward (1), backward
 * (-1) or unpowered (any other value). Update then reapplies the matching speed and torque every
 * frame to each wheel whose traction flag is set. The siren audio is paused and resumed on its
 * own.
 */
using UnityEngine;

public class PoliceController : MonoBehaviour
{
    public WheelJoint2D frontwheel;
    public WheelJoint2D backwheel;
    private JointMotor2D motorFront;
    private JointMotor2D motorBack;
    public float speedF;
    public float speedB;
    public float torqueF;
    public float torqueB;
    public bool TractionFront = true;
    public bool TractionBack = true;
    public AudioSource sirenSound;

    /// <summary>
    /// The car starts at 0, so it stays unpowered until SetCarDirection is called.
    /// </summary>
    private int runDirection = 0;

    void Start()
    {

    }

    void Update()
    {
        if (runDirection == 1)
        {
            if (TractionFront == true)
            {
                // Speeds are negated before use, so speedF 300 becomes motorSpeed -300.
                motorFront.motorSpeed = speedF * -1;
                motorFront.maxMotorTorque = torqueF;
                frontwheel.motor = motorFront;
            }
            if (TractionBack == true)
            {
                motorBack.motorSpeed = speedF * -1;
                motorBack.maxMotorTorque = torqueF;
                backwheel.motor = motorBack;
            }
        }
        else if (runDirection == -1)
        {
            if (TractionFront == true)
            {
                // Backward uses speedB and torqueB in the same way.
                motorFront.motorSpeed = speedB * -1;
                motorFront.maxMotorTorque = torqueB;
                frontwheel.motor = motorFront;
            }
            if (TractionBack == true)
            {
                motorBack.motorSpeed = speedB * -1;
                motorBack.maxMotorTorque = torqueB;
                backwheel.motor = motorBack;
            }
        }
        else
        {
            // Any value other than 1 or -1 switches both motors off.
            backwheel.useMotor = false;
            frontwheel.useMotor = false;
        }
    }

    public void SetCarDirection(int carRunDirection)
    {
        runDirection = carRunDirection;
    }

    public void PauseSiren()
    {
        sirenSound.Pause();
    }

    public void PlaySiren()
    {
        sirenSound.UnPause();
    }

    public void StopMoving()
    {
        // Torque is left as it is, so the motors keep driving toward zero speed. Nothing in this
        // class sets the speeds back.
        speedF = 0;
        speedB = 0;
    }
}
