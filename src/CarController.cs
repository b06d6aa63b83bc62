/*
 * Drives a 2D car through its two wheel joints. Input methods set a direction and a rotation, and
 * FixedUpdate turns them into motor settings and torque. The same step runs an arrest timer shown
 * on a progress bar and reports score for new forward distance to GameControl. Arresting, Arrested
 * and Released form a small state machine that ends in GameControl callbacks, and the rewarded-ad
 * handler in Admob calls Released to end an arrest. DisableControl stops all of this processing.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    public static CarController singleton;

    public WheelJoint2D frontwheel;
    public WheelJoint2D backwheel;

    JointMotor2D motorFront;
    JointMotor2D motorBack;

    public float speedF;
    public float speedB;

    public float torqueF;
    public float torqueB;

    public float carRotationSpeed;
    /// <summary>
    /// The number of seconds arresting must run before Arrested fires. It is also the divisor for
    /// the progress bar's value.
    /// </summary>
    public float arrestedTime;

    public ProcessBar processBar;
    public SpeedUpController speedUpComponent;
    public SpeedUpController jumpUpComponent;

    public bool TractionFront = true;
    public bool TractionBack = true;

    /// <summary>
    /// A value of 1 drives with speedF and torqueF, and -1 drives with speedB and torqueB. Any
    /// other value switches both motors off.
    /// </summary>
    int runDirection;
    /// <summary>
    /// Scaled by carRotationSpeed and negated before it is applied as torque, so a positive input
    /// turns the body clockwise.
    /// </summary>
    float carRotation;
    bool isArresting;
    bool isArrested;
    float arrestingTime;
    Rigidbody2D rb2d;
    public Camera mycamera;
    /// <summary>
    /// Once this is set, FixedUpdate skips motors, torque, the arrest timer and scoring. None of
    /// the code shown clears it.
    /// </summary>
    bool isDisabled;

    /// <summary>
    /// Furthest x scored so far. It starts at 0, so no points come before the car passes x = 0.
    /// </summary>
    float runDistance;

    void Awake()
    {
        if (singleton == null) {
            singleton = this;
        }
    }

    void Start()
    {
        if (processBar != null) {
            processBar.SetEnable(false);
        }
        rb2d = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (isDisabled == false){
            if (isArresting == true && isArrested == false){
                // Example: with arrestedTime at 3, the bar reads 0.5 after 1.5 seconds. The bar is
                // then moved to 150 pixels above the car's screen position.
                arrestingTime += Time.deltaTime;
                processBar.SetValue(arrestingTime / arrestedTime);
                processBar.transform.position = new Vector2(
                    mycamera.WorldToScreenPoint(rb2d.transform.position).x,
                    mycamera.WorldToScreenPoint(rb2d.transform.position).y + 150);
                if (arrestingTime >= arrestedTime){
                    Arrested();
                }
            }

            if (runDirection == 1)
            {
                if (TractionFront)
                {
                    // JointMotor2D is a struct, so it is edited as a copy and then written back to
                    // the joint before the change takes effect.
                    motorFront.motorSpeed = speedF * -1;
                    motorFront.maxMotorTorque = torqueF;
                    frontwheel.motor = motorFront;
                }

                if (TractionBack)
                {
                    motorBack.motorSpeed = speedF * -1;
                    motorBack.maxMotorTorque = torqueF;
                    backwheel.motor = motorBack;
                }
            }
            else if (runDirection == -1)
            {
                if (TractionFront)
                {
                    motorFront.motorSpeed = speedB * -1;
                    motorFront.maxMotorTorque = torqueB;
                    frontwheel.motor = motorFront;
                }

                if (TractionBack)
                {

                    motorBack.motorSpeed = speedB * -1;
                    motorBack.maxMotorTorque = torqueB;
                    backwheel.motor = motorBack;
                }
            }
            else
            {
                // With no direction set, both motors are switched off and the wheels roll freely.
                backwheel.useMotor = false;
                frontwheel.useMotor = false;
            }

            if (carRotation != 0)
            {
                rb2d.AddTorque(carRotationSpeed * carRotation * -1f);
            }

            // Score
            if (rb2d.transform.position.x > runDistance) {
                // Only new ground scores, at 10 points per unit. For example, moving from x 12.0
                // to 12.34 adds round(3.4) = 3, and the 0.04 left over counts toward the next step.
                // Backing up and driving forward again scores nothing.
                int runScore = Mathf.RoundToInt((rb2d.transform.position.x - runDistance) * 10);
                runDistance += runScore / 10f;

                // runDistance has already advanced at this point, so when no GameControl exists
                // the distance still counts as scored.
                if (GameControl.singleton) {
                    GameControl.singleton.GetScore(runScore);
                }
            }
        }
    }

    public void OnCollisionEnter2D(Collision2D collision){
        // Every impact on the car body is passed on; CarAudio stays silent for impacts of 2.0 or
        // below.
        CarAudio.singleton.playCrashSound(collision.relativeVelocity.magnitude);
    }

    public void SetCarDirection(int carRunDirection){
        // Input is ignored until the race has begun, so runDirection stays 0 and the motors stay
        // off.
        if (GameControl.singleton.isRaceBegan) {
            runDirection = carRunDirection;
        }
    }

    public void SetCarRotation(float rotation)
    {
        carRotation = rotation;
    }

    public void ArrestingBegin(){
        // The guard turns repeated calls into no-ops while an arrest is running or after it has
        // finished.
        if (isArresting == false && isArrested == false){
            isArresting = true;
            processBar.SetEnable(true);
            processBar.transform.position = new Vector2(
                    mycamera.WorldToScreenPoint(rb2d.transform.position).x, 
                    mycamera.WorldToScreenPoint(rb2d.transform.position).y + 150);
        }
    }

    public void ArrestingCancel(){
        // Only a running timer can be cancelled; after Arrested, only Released clears the arrested
        // state.
        if (isArresting == true && isArrested == false){
            isArresting = false;
            arrestingTime = 0;
            processBar.SetValue(0);
            processBar.SetEnable(false);
        }
    }

    /// <summary>
    /// FixedUpdate calls this when the timer reaches arrestedTime. Resetting arrestingTime makes
    /// the next arrest start from zero.
    /// </summary>
    public void Arrested(){
        isArresting = false;
        isArrested = true;
        arrestingTime = 0;
        processBar.SetValue(0);
        processBar.SetEnable(false);

        GameControl.singleton.Arrested();
    }

    /// <summary>
    /// Clears both flags, which lets ArrestingBegin start a new arrest later.
    /// </summary>
    public void Released(){
        isArresting = false;
        isArrested = false;
        arrestingTime = 0;
        processBar.SetValue(0);
        processBar.SetEnable(false);

        GameControl.singleton.GetReleased();
    }

    public void PauseEngineSound(){
        CarAudio.singleton.PauseEngineSound();
    }

    public void PlayEngineSound(){
        CarAudio.singleton.PlayEngineSound();
    }

    public void SpeedUp()
    {
        speedUpComponent.SpeedUp();
    }

    public void LittleSpeedUp()
    {
        speedUpComponent.LittleSpeedUp();
    }

    /// <summary>
    /// The jump reuses SpeedUp on a second SpeedUpController, jumpUpComponent, rather than on
    /// speedUpComponent.
    /// </summary>
    public void JumpUp(){
        jumpUpComponent.SpeedUp();
    }

    public void DisableControl()
    {
        isDisabled = true;
    }
}
