/*
 * Runs the HUD's trick pop-ups for air time, backflip counts and frontflip counts, along with the
 * two central notices and the particle bursts. Each pop-up is cloned from a serialized template
 * into a ten-slot array. Each kind keeps one live pop-up, which is reused while IsActive and
 * replaced once it is not. Update packs the array toward slot 0 every frame. The central notices
 * go through a coroutine that queues them behind each other.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Messages_CS : MonoBehaviour
{

	[SerializeField]
	private CentralMessage _wayPoint;
	[SerializeField]
	private CentralMessage _newRecord;
	[SerializeField] 
	private HUD_Message_CS _airTimeRef;
	[SerializeField] 
	private HUD_Message_CS _backflipsRef;
	[SerializeField] 
	private HUD_Message_CS _frontflipsRef;		
	[SerializeField]
	private ParticleSystem _particles;	

	private const int MESS_NUM = 10;
	private HUD_Message_CS[] _messages = new HUD_Message_CS[MESS_NUM];
	private HUD_Message_CS _airTimeMessage;
	private HUD_Message_CS _backflipsMessage;
	private HUD_Message_CS _frontflipsMessage;
	private float _lastAirTimeUpdate;
	private Camera _camera;
	private void Awake()
	{
		_camera = Camera.main;
	}

	/// <summary>
	/// Called repeatedly with the current air time, for example 1.5 shows "1.5" and 2 shows "2".
	/// </summary>
	public void AddAirTime(float t)
	{
		if (_airTimeMessage == null || !_airTimeMessage.IsActive)
		{
			_airTimeMessage = NewHUDMessage(HUD_MESSAGE_TYPE.Air);
			_lastAirTimeUpdate = float.NegativeInfinity;
		}

		// Throttles the text to at most one change every 0.2 seconds, so a per-frame caller
		// doesn't rewrite it every frame; a new pop-up gets its value at once.
		if ((Time.time - _lastAirTimeUpdate) > 0.2f)
		{
			_lastAirTimeUpdate = Time.time;
			_airTimeMessage.SetString(t.ToString("0.##"), false);
		}
	}

	public void StopAirTime()
	{
		// Only drops the reference, so the next AddAirTime starts a fresh pop-up while the old one
		// stays in _messages.
		_airTimeMessage = null;
	}

	public void AddBackFlip(int flips)
	{
		if (_backflipsMessage == null || !_backflipsMessage.IsActive)
			_backflipsMessage = NewHUDMessage(HUD_MESSAGE_TYPE.Back);

		// Replaces the text with the latest count, so 3 flips reads "x3".
		_backflipsMessage.SetString("x"+flips.ToString(),true);
	}

	public void AddFrontflips(int flips)
	{
		if (_frontflipsMessage == null || !_frontflipsMessage.IsActive)
			_frontflipsMessage = NewHUDMessage(HUD_MESSAGE_TYPE.Front);

		_frontflipsMessage.SetString("x"+flips.ToString(),true);
	}
	public void NewRecord()
	{
		StartCoroutine(ShowCentralMessage(0,null));
	}
	public void Waypoint(int coins)
	{
		StartCoroutine(ShowCentralMessage(1,coins));
	}

	/// <summary>
	/// Index 0 shows the new-record notice and any other index shows the waypoint notice, unboxing
	/// value as an int, so a non-int value throws when cast.
	/// </summary>
	private IEnumerator ShowCentralMessage(int messageIndex,object value)
	{		
		// Waits until neither central notice is showing, checked together, so a new record and a
		// waypoint never show at the same time.
		yield return new WaitWhile(() => _wayPoint.IsShowing || _newRecord.IsShowing);

		if (messageIndex == 0)
			_newRecord.Show();
		else
			_wayPoint.Show((int)value);
	}

	private HUD_Message_CS NewHUDMessage(HUD_MESSAGE_TYPE type)
	{
		HUD_Message_CS reference = null;
		switch(type)
		{
			case HUD_MESSAGE_TYPE.Air: reference = _airTimeRef; break;
			case HUD_MESSAGE_TYPE.Front: reference=  _frontflipsRef; break;
			case HUD_MESSAGE_TYPE.Back: reference =  _backflipsRef; break;
		}

		// The clone shares the template's parent, and the template itself is left untouched for
		// later clones.
		HUD_Message_CS item = Instantiate(reference,reference.transform.parent);
		int firstFreeSlot = FindFirstFreeSlot();
		item.Init(firstFreeSlot);
		item.gameObject.SetActive(true);
		_messages[firstFreeSlot] = item;
		return item;
	}

	public void PlayParticles(Vector3 position)
	{
		// Parents the burst to the camera, then sets its world position, and destroys it after
		// five seconds.
		ParticleSystem particleSys = Instantiate(_particles,_camera.transform);
		particleSys.transform.position =  position;
		particleSys.Play();
		Destroy(particleSys.gameObject,5f);
	}

	private void Update()
	{
		// Scanning from the top down lets a pop-up cascade several slots in one frame. For
		// example, with [empty, empty, A], A moves to slot 1 and then to slot 0.
		for (int i = MESS_NUM-1; i > 0; i--)
			if (_messages[i] != null && _messages[i-1] == null)
			{
				_messages[i-1] = _messages[i];
				_messages[i].SetIndex(i-1);
				_messages[i].MoveY();
				_messages[i] = null;
			}
	}


	/// <summary>
	/// Returns the highest empty slot whose lower neighbour is filled. With slots 0 and 1 filled
	/// this is 2, and with every slot empty the loop falls through to 0.
	/// </summary>
	private int FindFirstFreeSlot()
	{
		for (int i = MESS_NUM-1; i >= 0; i--)
		{
			if (i == 0)
				return i;

			if (_messages[i] == null && (_messages[i-1] != null))
				return i;
		}

		// Never reached: the loop returns by slot 0, so with all ten slots full slot 0 is reused.
		return MESS_NUM-1;
	}
}
