using System;
using UnityEngine;

/// <summary>
/// A fuel pickup: the car's touch refills the bomb timer, shows the "+time" sprite and removes the
/// pickup; OnTake tells the progress bar.
/// </summary>
public class TimerAdd_CS : MonoBehaviour
{
    public event Action<TimerAdd_CS> OnTake;

    [SerializeField]
    private MoveTimeToBomb _timeToBomb;

    private bool _taken;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_taken || (other.tag != "Car" && other.tag != "CarWheel")) return;
        _taken = true;

        G.GameControl.Car.GetComponentInChildren<CarBomb_CS>().AddTimer();
        if (_timeToBomb != null)
        {
            Instantiate(_timeToBomb, transform.position, Quaternion.identity).gameObject.SetActive(true);
        }
        if (OnTake != null) OnTake(this);
        Destroy(gameObject);
    }
}
