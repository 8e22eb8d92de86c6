/*
 * Each frame this component reads player input through Rewired and forwards move, turn, jump and
 * wheel-cleaning commands to the Vehicle_CS on the "Car" object. It also detects flips, tracks air
 * time and records the farthest x reached, reporting all three to the game controller. Update
 * returns early once the game has ended. While StopInputs is in effect or the player is not
 * playing, the car receives zero move and turn forces. Each upgrade method moves a five-step
 * counter and passes the vehicle a fraction from 0 to 1. Peak RPM is recorded during Update so
 * GetRPM_N can normalise the current RPM against it.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class CarControl : MonoBehaviour
{

    /// <summary>
    /// Found by name in Start or replaced through SetVehicle; Update skips all vehicle work while
    /// this is null.
    /// </summary>
    private Vehicle_CS vehicle;
    private bool moveLeft, moveRight;

    /// <summary>
    /// Each upgrade counter stays between 0 and its steps number, and the vehicle receives step
    /// divided by steps number, e.g. step 3 of 5 sends 0.6.
    /// </summary>
    private int engineSpeedStepsNum = 5;
    private int engineSpeedStep;
    private int suspensionsStepsNum = 5;
    private int suspensionsStep;
    private int wheelsStepsNum = 5;
    private int wheelsStep;
    private int airControlStepsNum = 5;
    private int airControlStep;
    private int fourWdStepsNum = 5;
    private int fourWdStep;

    //Fines gioco
    private float prevAngle;
    private float totRotation;
    private float maxRot;
    private float rotDirection;
    private bool rotChanged;
    private bool flipCounted;
    private float airTime;
    private int flip;

    private int totBackFlips;
    private int totFrontFlips;

    private GameControl_CS gameControl;

    /// <summary>
    /// Set while airborne when the car's z angle passes the bands near 270 and 90 degrees; the two
    /// timestamps decide whether a completed rotation is a front or back flip.
    /// </summary>
    private bool flipCheckBottom;
    private float flipCheckBottomTimer;
    private bool flipCheckTop;
    private float flipCheckTopTimer;
    private bool flipCheckRight;

    /// <summary>
    /// Whole-number farthest x reached; it only grows, and it is reported to game control each time
    /// it is raised.
    /// </summary>
    private int dinstance;

    private bool rocketOn;
    private float rocketTimer;

    private float timerAddDinstance;

    private float forceTouch = 1f;

    //Rpm
    private float rpmMax;
    /// <summary>
    /// Highest values seen so far, never reset here; rpmMax is the divisor in GetRPM_N.
    /// </summary>
    private float speedMax;

    public Transform rightPedal;
    public Transform leftPedal;

    private GameObject track;

    public Sprite standardLeft, standardRight;
    public Sprite rocketLeft, rocketRight;
    private bool blockInput;
    private Player _player;

    private void Awake() {
        _player = G.Player;
    }
    void Start()
    {
            

        track = GameObject.Find("TrackContainer");

        // If no object named "Car" exists, vehicle stays null until SetVehicle provides one.
        GameObject go = GameObject.Find("Car");
        if (null != go)
        {
            vehicle = go.GetComponent<Vehicle_CS>();
        }

        prevAngle = 0;

        gameControl = G.GameControl;


    }


    void Update()
    {
        // Returning here also freezes distance, flip, air-time and peak tracking once the game
        // ends.
        if(G.GameControl.IsGameEnded){
            return;
        }
        //Stop al movimento del carrello quando gameCrashed


        if (null != vehicle)
        {

            // Jump and cleaning fire once per press, and only while input is unblocked and the
            // player is playing.
            if(!blockInput && G.Player.isPlaying){
                if (_player.GetButtonDown("Spring")){
                    vehicle.Jump();
                }

                if(_player.GetButtonDown("Sponge")){
                    vehicle.CleanWheels();
                }
            }

            

            UpdateEngine();

            UpdateFlips();

            UpdateAirTime();


            // The float x is truncated before storing, so x = 12.7 over a record of 11 stores and
            // reports 12.
            if (vehicle.transform.position.x > dinstance){
                dinstance = (int)vehicle.transform.position.x;
                gameControl.SetDinstance(dinstance);
            }

           

 

            

        }

        // The peak tracking below needs the vehicle, so it is skipped when none has been found or
        // set.
        if (null == vehicle)
        {
            return;
        }

        float rpm = vehicle.GetRpm();
        if (rpm > rpmMax){
            rpmMax = rpm;
        }


        float speed = vehicle.GetSpeed();
        if (speed > speedMax){
            speedMax = speed;
        }



    }

    public float GetTimerAddDinstnace(){
        return timerAddDinstance;
    }


    /// <summary>
    /// Move axis goes through unchanged; Turn axis is negated and scaled by 10, so a full positive
    /// turn of 1 sends -10. Forces are zeroed when input is blocked so the car does not keep its
    /// last input.
    /// </summary>
    void UpdateEngine()
    {

        if (!blockInput && G.Player.isPlaying)
        {

            vehicle.SetMoveForce(_player.GetAxis("Move"));
            vehicle.SetTurnForce((-_player.GetAxis("Turn") * 10));


        }
        else
        {
            vehicle.SetMoveForce(0);
            vehicle.SetTurnForce(0);
        }
 

    }

    /// <summary>
    /// Any ground contact resets the controller's air time; in the air it adds half the frame time,
    /// so one real second airborne adds 0.5.
    /// </summary>
    void UpdateAirTime()
    {

        if (vehicle.IsOnGround())
        {
            airTime = 0;
            gameControl.ResetAirTime();
        }
        else
        {

            gameControl.AddAirTime(Time.deltaTime / 2);
        }
    }

    /// <summary>
    /// Uses the z Euler angle in 0–360. A flip counts when the car, while airborne, passes both the
    /// 265–275 and 85–95 bands and then comes back within 10 degrees of upright. Example: the
    /// bottom band is seen at t=1.0 and the top band at t=1.4, then the car is upright again, so a
    /// front flip is added.
    /// </summary>
    void UpdateFlips()
    {

        //Check front flip
        if (!vehicle.IsOnGround())
        {

            if (vehicle.transform.eulerAngles.z < 275 && vehicle.transform.eulerAngles.z > 265)
            {
                flipCheckBottom = true;
                flipCheckBottomTimer = Time.time;


            }

            if (vehicle.transform.eulerAngles.z < 95 && vehicle.transform.eulerAngles.z > 85)
            {
                flipCheckTop = true;
                flipCheckTopTimer = Time.time;

            }


            //Angolo al top
            if (vehicle.transform.eulerAngles.z < 10 || vehicle.transform.eulerAngles.z > (360 - 10))
            {

                //Se ha girato dal top verso il bottom
                if (flipCheckBottom && flipCheckTop)
                {
                    // Each timer holds the last time its band was seen, so the earlier band gives
                    // the direction of rotation.
                    if (flipCheckBottomTimer < flipCheckTopTimer)
                    {
                        gameControl.AddAFrontFlip();
                    }
                    else
                    {
                        gameControl.AddABackFlip();
                    }
                }

                flipCheckBottom = false;
                flipCheckTop = false;

            }
        }
        else
        {
            // Landing clears partial rotations and tells game control to reset its flip count.
            flipCheckBottom = false;
            flipCheckTop = false;
            totBackFlips = 0;


            gameControl.ResetFlips();
        }

    }

    public void SetVehicle(Vehicle_CS recVehicle)
    {
        vehicle = recVehicle;
    }

    /// <summary>
    /// Destroys the vehicle first, then this controller's own object.
    /// </summary>
    public void DestroyFromBomb()
    {
        if (null != vehicle)
        {
            vehicle.DestroyFromBomb();
        }

        Destroy(this.gameObject);
    }

   


    //Engine

    public void EngineAdd()
    {
        // Calls at the top step are ignored; going from step 2 to 3 sends 0.6 to the engine.
        if (engineSpeedStep < engineSpeedStepsNum)
        {
            engineSpeedStep++;

            float value = (1.0f / engineSpeedStepsNum) * engineSpeedStep;
            vehicle.SetEngine(value);
        }
    }

    public void EngineSub()
    {
        // Calls at step 0 are ignored; going from step 1 to 0 sends 0.
        if (engineSpeedStep > 0)
        {
            engineSpeedStep--;

            float value = (1.0f / engineSpeedStepsNum) * engineSpeedStep;
            vehicle.SetEngine(value);
        }
    }

    //Suspensions

    public void SuspansionsAdd()
    {
        // Same bounded stepping as the engine, applied to suspensions.
        if (suspensionsStep < suspensionsStepsNum)
        {
            suspensionsStep++;

            float value = (1.0f / suspensionsStepsNum) * suspensionsStep;
            vehicle.SetSuspensions(value);
        }
    }

    public void SuspansionsSub()
    {
        if (suspensionsStep > 0)
        {
            suspensionsStep--;

            float value = (1.0f / suspensionsStepsNum) * suspensionsStep;
            vehicle.SetSuspensions(value);
        }
    }

    //Wheels

    public void WheelsAdd()
    {
        // Same bounded stepping, applied to wheels.
        if (wheelsStep < wheelsStepsNum)
        {
            wheelsStep++;

            float value = (1.0f / wheelsStepsNum) * wheelsStep;
            vehicle.SetWheels(value);
        }
    }

    public void WheelsSub()
    {
        if (wheelsStep > 0)
        {
            wheelsStep--;

            float value = (1.0f / wheelsStepsNum) * wheelsStep;
            vehicle.SetWheels(value);
        }
    }

    //AirControll

    public void AirControlAdd()
    {
        // Same bounded stepping, applied to air control.
        if (airControlStep < airControlStepsNum)
        {
            airControlStep++;

            float value = (1.0f / airControlStepsNum) * airControlStep;
            vehicle.SetAirControl(value);
        }
    }

    public void AirControlSub()
    {
        if (airControlStep > 0)
        {
            airControlStep--;

            float value = (1.0f / airControlStepsNum) * airControlStep;
            vehicle.SetAirControl(value);
        }
    }

    //4WD



    public void FourWDAdd()
    {
        // Same bounded stepping, applied to four-wheel drive.
        if (fourWdStep < fourWdStepsNum)
        {
            fourWdStep++;

            float value = (1.0f / fourWdStepsNum) * fourWdStep;
            vehicle.SetFourWd(value);
        }
    }

    public void FourWDSub()
    {
        if (fourWdStep > 0)
        {
            fourWdStep--;

            float value = (1.0f / fourWdStepsNum) * fourWdStep;
            vehicle.SetFourWd(value);
        }
    }

    /// <summary>
    /// Until RestartInputs is called, UpdateEngine sends zero forces and jump and cleaning presses
    /// are ignored.
    /// </summary>
    public void StopInputs(){
        blockInput = true;
    }

    public void RestartInputs(){
        blockInput = false;
    }

    /// <summary>
    /// Current RPM over the peak seen, e.g. 3000 against a peak of 6000 gives 0.5; returns 0 until
    /// a nonzero peak exists.
    /// </summary>
    public float GetRPM_N(){
        if (rpmMax != 0) { 
            return vehicle.GetRpm() / rpmMax;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when no vehicle is set.
    /// </summary>
    public float GetVelocity(){
        if (vehicle != null) { 
            return vehicle.GetSpeed(); 
        }
        return 0;
    }

  



}
