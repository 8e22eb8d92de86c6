using UnityEngine;

/// <summary>
/// The car, on the GameObject "Car" with its Rigidbody2D; its wheels are children with ColliderCheck.
/// CarControl sets the throttle and the air turn, which push the body in FixedUpdate: the engine drives
/// it along its heading while a wheel touches the ground, the turn spins it in the air. The garage
/// levels of the car scale engine, stability, grip and traction. It also keeps the springs (jump) and
/// sponges (clean the wheels and the screen) picked up on the track.
/// </summary>
public class Vehicle_CS : MonoBehaviour
{
    private const float MAX_LEVEL = 9f;

    public float maxYSpeed = 25f;

    [SerializeField]
    private float _engineForce = 40f;
    [SerializeField]
    private float _maxSpeed = 30f;
    [SerializeField]
    [Tooltip("Torque per unit of turn input while airborne.")]
    private float _turnTorque = 1f;
    [SerializeField]
    private float _jumpImpulse = 12f;
    [SerializeField]
    private float _pinhataImpulse = 25f;
    [SerializeField]
    private float _idleRpm = 800f;
    [SerializeField]
    private float _maxRpm = 6000f;
    [SerializeField]
    private float _terrainCheckDistance = 100f;
    [SerializeField]
    private LayerMask _terrainMask = 1 << 8;
    [SerializeField]
    private Transform _skullTarget;
    [SerializeField]
    private GameObject _explosion;

    [Header("Upgrades, 0 to 1")]
    [SerializeField]
    private float _engine;
    [SerializeField]
    private float _suspensions;
    [SerializeField]
    private float _wheels;
    [SerializeField]
    private float _airControl = 0.5f;
    [SerializeField]
    private float _fourWd;

    private Rigidbody2D _rb;
    private ColliderCheck[] _wheelChecks;
    private CarSounds _sounds;

    private float _moveForce;
    private float _turnForce;
    private int _springs;
    private int _sponges;
    private bool _slippery;
    private bool _finished;
    private bool _destroyed;

    private float EngineForce { get { return _engineForce * (1f + _engine); } }
    private float TopSpeed { get { return _maxSpeed * (1f + 0.5f * _engine); } }

    /// <summary>
    /// Share of the engine force the wheels put on the ground; slippery wheels lose most of it.
    /// </summary>
    private float Grip { get { return (0.6f + 0.2f * _wheels + 0.2f * _fourWd) * (_slippery ? 0.3f : 1f); } }

    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _wheelChecks = GetComponentsInChildren<ColliderCheck>();
        _sounds = GetComponentInChildren<CarSounds>();
    }

    private void Start()
    {
        int car = G.DataManager.LastCarID;
        SetEngine(G.DataManager.Engine[car] / MAX_LEVEL);
        SetSuspensions(G.DataManager.Stability[car] / MAX_LEVEL);
        SetWheels(G.DataManager.Wheels[car] / MAX_LEVEL);
        SetFourWd(G.DataManager.Traction[car] / MAX_LEVEL);
        ShowPowerups();
    }

    private void Update()
    {
        if (!_finished && !_destroyed && _moveForce != 0f) _sounds.Move();
    }

    private void FixedUpdate()
    {
        if (_finished || _destroyed) return;

        if (IsOnGround())
        {
            float speed = GetSpeed();
            // The engine pushes until top speed; pushing against the motion (braking, reversing) always works.
            if (_moveForce * speed <= 0f || Mathf.Abs(speed) < TopSpeed)
            {
                _rb.AddForce((Vector2)transform.right * (_moveForce * EngineForce * Grip));
            }
            // Stability damps the spin while the wheels touch the ground.
            _rb.angularVelocity *= Mathf.Clamp01(1f - Time.deltaTime * (2f + 8f * _suspensions));
        }
        else
        {
            _rb.AddTorque(_turnForce * _turnTorque * (0.5f + _airControl));
        }

        if (_rb.velocity.y > maxYSpeed) _rb.velocity = new Vector2(_rb.velocity.x, maxYSpeed);
    }

    #region Input and upgrades

    /// <summary>
    /// Throttle from -1 (reverse) to 1.
    /// </summary>
    public void SetMoveForce(float force)
    {
        _moveForce = Mathf.Clamp(force, -1f, 1f);
    }

    /// <summary>
    /// Turn while airborne, positive counter-clockwise.
    /// </summary>
    public void SetTurnForce(float force)
    {
        _turnForce = force;
    }

    public void SetEngine(float value) { _engine = Mathf.Clamp01(value); }
    public void SetSuspensions(float value) { _suspensions = Mathf.Clamp01(value); }
    public void SetWheels(float value) { _wheels = Mathf.Clamp01(value); }
    public void SetAirControl(float value) { _airControl = Mathf.Clamp01(value); }
    public void SetFourWd(float value) { _fourWd = Mathf.Clamp01(value); }

    #endregion

    #region State

    public bool IsOnGround()
    {
        foreach (ColliderCheck wheel in _wheelChecks)
        {
            if (wheel.onground) return true;
        }
        return false;
    }

    /// <summary>
    /// Speed along the car's heading; negative when it rolls backwards.
    /// </summary>
    public float GetSpeed()
    {
        return Vector2.Dot(_rb.velocity, transform.right);
    }

    public float GetRpm()
    {
        float load = Mathf.Abs(GetSpeed()) / TopSpeed * 0.7f + Mathf.Abs(_moveForce) * 0.3f;
        return Mathf.Lerp(_idleRpm, _maxRpm, Mathf.Clamp01(load));
    }

    /// <summary>
    /// Height above the terrain below the car, or the check distance when there is none.
    /// </summary>
    public float TerrainDistance()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, _terrainCheckDistance, _terrainMask);
        return hit ? hit.distance : _terrainCheckDistance;
    }

    public Transform GetSkullTarget()
    {
        return _skullTarget;
    }

    #endregion

    #region Power-ups

    private void SpringAdd()
    {
        _springs++;
        ShowPowerups();
    }

    private void SpongeAdd()
    {
        _sponges++;
        ShowPowerups();
    }

    /// <summary>
    /// Spends a spring to bounce the car up.
    /// </summary>
    public void Jump()
    {
        if (_springs <= 0 || _finished || _destroyed) return;

        _springs--;
        _rb.AddForce((Vector2)transform.up * _jumpImpulse, ForceMode2D.Impulse);
        G.SFXManager.jump();
        ShowPowerups();
    }

    /// <summary>
    /// Spends a sponge to give the wheels their grip back and clean the screen.
    /// </summary>
    public void CleanWheels()
    {
        if (_sponges <= 0 || _finished || _destroyed) return;

        _sponges--;
        SetSlippery(false);
        G.InGameUI.HideSplats(true);
        G.SFXManager.sponge();
        ShowPowerups();
    }

    public void SetSlippery(bool slippery)
    {
        _slippery = slippery;
        if (slippery) _sounds.startSlippery();
        else _sounds.stopSlippery();
    }

    private void ShowPowerups()
    {
        G.InGameUI.SetPowerups(_springs, _sponges);
    }

    #endregion

    #region Race events

    /// <summary>
    /// Past the finish line the engine and the turn stop; the car rolls on.
    /// </summary>
    public void finished()
    {
        _finished = true;
        _moveForce = 0f;
        _turnForce = 0f;
    }

    /// <summary>
    /// A bounce pad launches the car upwards.
    /// </summary>
    public void pinhata()
    {
        if (_destroyed) return;
        _rb.velocity = new Vector2(_rb.velocity.x, 0f);
        _rb.AddForce(Vector2.up * _pinhataImpulse, ForceMode2D.Impulse);
    }

    /// <summary>
    /// The bomb went off: the car stops dead and its explosion shows.
    /// </summary>
    public void DestroyFromBomb()
    {
        if (_destroyed) return;
        _destroyed = true;
        _rb.velocity = Vector2.zero;
        _rb.angularVelocity = 0f;
        _rb.isKinematic = true;
        _explosion.SetActive(true);
    }

    #endregion
}
