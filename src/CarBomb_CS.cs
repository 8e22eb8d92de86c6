/*
 * Runs a 30-second bomb countdown for the car: at zero it stops the car's inputs, and four seconds
 * later it calls the game's bomb destruction. AddTimer resets the count to 30 and restores inputs,
 * and stop freezes it for good. Entering a trigger whose tag is not on the allowed list destroys
 * the car at once by the same call.
 */
using UnityEngine;

public class CarBomb_CS : MonoBehaviour
{
    private float timer = 30f;
    private bool finished;
    private bool green;
    private CarControl _carControl;

    private bool _deactivateBomb;
    // Start is called before the first frame update
    void Start()
    {
        timer = 30;
        green = true;
        finished = false;
        _carControl = FindObjectOfType<CarControl>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!_deactivateBomb && Time.timeScale>0.2f && !finished && G.Player.isPlaying)
        {
            // Dividing by timeScale counts real seconds even in slow motion, e.g. deltaTime 0.01
            // at timeScale 0.5 subtracts 0.02; at timeScale 0.2 or below the count pauses.
            timer -= Time.deltaTime / Time.timeScale;
        }
        if(timer <= 0 && _carControl!=null)
        {
            _carControl.StopInputs();
        }
        if(timer <= -4)
        {
            G.GameControl.DestroyFromBomb();
        }
    }

    public void SetTimer(float val)
    {
        // The cast drops the fractional part, so 12.7 becomes 12.
        timer = (int)val;
    }

    public void AddTimer()
    {
        timer = 30;
        if(null!=_carControl)
            _carControl.RestartInputs();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!finished)
        {
            if (other.tag != "RocketOff" && other.tag != "CarWheel" && other.tag != "Finish" && other.tag != "Watermelon" && other.tag != "SandStorm" && other.tag!= "Mouth")
            {
                G.GameControl.DestroyFromBomb();
            }
        }
    }

    public void stop()
    {
        finished = true;
        _deactivateBomb = true;
    }

    public float GetTimer()
    {
        // Reports 0 during the four seconds after zero when the timer is negative.
        return timer < 0 ? 0 : timer;
    }
}
