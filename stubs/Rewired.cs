// Stand-in for Rewired (the input library): players with actions read by name, controllers that the host connects,
// assigns, presses and moves through InputHost, sampled at the start of each frame; vibration and map layouts recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick }

    public class ControllerStatusChangedEventArgs : EventArgs { }

    public class Controller
    {
        internal bool m_Changed;

        internal Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = hardwareName = name;
            this.type = type;
        }

        public int id { get; }
        public string name { get; internal set; }
        public string hardwareName { get; internal set; }
        public ControllerType type { get; }
        public bool isConnected { get; internal set; } = true;

        /// <summary>True in the frame where a button of this controller was pressed or released.</summary>
        public bool GetAnyButtonChanged() { return m_Changed; }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard) { }
    }

    /// <summary>A gamepad with two vibration motors; each motor keeps its level until its duration (0 = endless) runs out.</summary>
    public sealed class Joystick : Controller
    {
        internal readonly float[] m_Level = new float[2], m_TimeLeft = new float[2];

        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick) { }


        public void SetVibration(int motorIndex, float motorLevel, float duration, bool stopOtherMotors)
        {
            if (stopOtherMotors) StopVibration();
            if (motorIndex < 0 || motorIndex >= m_Level.Length) return;
            m_Level[motorIndex] = Mathf.Clamp01(motorLevel);
            m_TimeLeft[motorIndex] = duration > 0f ? duration : float.PositiveInfinity;
        }


        public void StopVibration()
        {
            Array.Clear(m_Level, 0, m_Level.Length);
            Array.Clear(m_TimeLeft, 0, m_TimeLeft.Length);
        }

        internal void Tick(float dt)
        {
            for (int i = 0; i < m_Level.Length; i++)
                if (m_Level[i] > 0f && (m_TimeLeft[i] -= dt) <= 0f) m_Level[i] = m_TimeLeft[i] = 0f;
        }
    }

    /// <summary>A player: actions by name, read as sampled at the start of the frame; all read 0 while it is not playing,
    /// and an action last set from a controller since disconnected reads 0.</summary>
    public class Player
    {
        sealed class ActionState
        {
            public float raw, cur, prev;
            public bool tapped, button;
            public Controller source;
        }

        readonly Dictionary<string, ActionState> _actions = new Dictionary<string, ActionState>();
        internal readonly List<Controller> m_Controllers = new List<Controller>();

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper(this);
        }

        public int id { get; }
        public bool isPlaying { get; set; } = true;
        public ControllerHelper controllers { get; }

        float Cur(string a) { return isPlaying && _actions.TryGetValue(a, out ActionState s) && s.source.isConnected ? s.cur : 0f; }
        float Prev(string a) { return isPlaying && _actions.TryGetValue(a, out ActionState s) ? s.prev : 0f; }

        public bool GetButtonDown(string actionName) { return Cur(actionName) != 0f && Prev(actionName) == 0f; }
        public float GetAxis(string actionName) { return Cur(actionName); }
        public float GetAxisPrev(string actionName) { return Prev(actionName); }

        public void SetVibration(int motorIndex, float motorLevel, float duration, bool stopOtherMotors)
        {
            foreach (Joystick j in controllers.Joysticks) j.SetVibration(motorIndex, motorLevel, duration, stopOtherMotors);
        }

        public void StopVibration() { foreach (Joystick j in controllers.Joysticks) j.StopVibration(); }

        internal void Set(string actionName, float value, bool button, Controller source)
        {
            if (!_actions.TryGetValue(actionName, out ActionState s)) _actions[actionName] = s = new ActionState();
            if (value != 0f && s.raw == 0f) s.tapped = true;
            s.raw = value;
            s.button = button;
            s.source = source;
        }

        internal void Sample()
        {
            foreach (ActionState s in _actions.Values)
            {
                s.prev = s.cur;
                s.cur = s.tapped && s.raw == 0f ? 1f : s.raw;
                s.tapped = false;
                if (s.button && (s.cur != 0f) != (s.prev != 0f)) s.source.m_Changed = true;
            }
        }

        public sealed class ControllerHelper
        {
            readonly Player _player;

            internal ControllerHelper(Player player) { _player = player; }

            public IList<Joystick> Joysticks { get { return _player.m_Controllers.OfType<Joystick>().ToList().AsReadOnly(); } }
            public int joystickCount { get { return _player.m_Controllers.OfType<Joystick>().Count(); } }
            public bool hasKeyboard { get { return _player.m_Controllers.Contains(ReInput.controllers.Keyboard); } }
            public MapHelper maps { get; } = new MapHelper();

            public sealed class MapHelper
            {
                internal readonly Dictionary<string, bool> m_Layouts = new Dictionary<string, bool>();

                public void SetMapsEnabled(bool state, string categoryName, string layoutName)
                {
                    m_Layouts[categoryName + "/" + layoutName] = state;
                }
            }
        }
    }

    public static class ReInput
    {
        internal static readonly List<Player> s_Players = new List<Player>();
        internal static readonly List<Controller> s_Controllers = new List<Controller>();
        internal static Keyboard s_Keyboard = new Keyboard();
        internal static Controller s_LastActive;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        internal static void Raise(bool connected)
        {
            (connected ? ControllerConnectedEvent : ControllerDisconnectedEvent)?.Invoke(new ControllerStatusChangedEventArgs());
        }

        internal static void Reset()
        {
            s_Players.Clear();
            s_Controllers.Clear();
            s_Keyboard = new Keyboard();
            s_LastActive = null;
            ControllerConnectedEvent = ControllerDisconnectedEvent = null;
        }

        public sealed class PlayerHelper
        {

            /// <summary>The player with this id, created on the first request.</summary>
            public Player GetPlayer(int playerId)
            {
                Player p = s_Players.Find(x => x.id == playerId);
                if (p == null) s_Players.Add(p = new Player(playerId));
                return p;
            }
        }

        public sealed class ControllerHelper
        {
            public Keyboard Keyboard { get { return s_Keyboard; } }

            /// <summary>The controller of the latest press, release or axis move; null until there is one.</summary>
            public Controller GetLastActiveController() { return s_LastActive; }
        }
    }

    /// <summary>The host's side (tests, the example): connect controllers, press buttons, move axes, read vibration.</summary>
    public static class InputHost
    {
        static int s_NextId;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.FrameStartHooks += Sample;
            Engine.ResetHooks += Reset;
        }

        /// <summary>Connects a controller (e.g. "Xbox One Controller", "Sony DualShock 4", "Pro Controller", "Joy-Con (L/R)"),
        /// assigns it to the players and raises ControllerConnectedEvent. The keyboard always exists: this only assigns it.</summary>
        public static Controller Connect(ControllerType type, string name, params int[] playerIds)
        {
            Controller c = ReInput.s_Keyboard;
            if (type != ControllerType.Keyboard)
            {
                c = type == ControllerType.Joystick ? new Joystick(s_NextId++, name) : new Controller(s_NextId++, name, type);
                ReInput.s_Controllers.Add(c);
            }
            else c.name = name;
            Assign(c, playerIds);
            if (type != ControllerType.Keyboard) ReInput.Raise(true);
            return c;
        }

        public static Joystick ConnectJoystick(string name, params int[] playerIds)
        {
            return (Joystick)Connect(ControllerType.Joystick, name, playerIds);
        }

        public static void Assign(Controller controller, params int[] playerIds)
        {
            foreach (int id in playerIds)
            {
                Player p = ReInput.players.GetPlayer(id);
                if (!p.m_Controllers.Contains(controller)) p.m_Controllers.Add(controller);
            }
        }

        /// <summary>Unassigns the controller from every player; other than the keyboard it is disconnected, stops
        /// vibrating and ControllerDisconnectedEvent is raised.</summary>
        public static void Disconnect(Controller controller)
        {
            foreach (Player p in ReInput.s_Players) p.m_Controllers.Remove(controller);
            if (controller is Keyboard) return;
            controller.isConnected = false;
            ReInput.s_Controllers.Remove(controller);
            (controller as Joystick)?.StopVibration();
            if (ReInput.s_LastActive == controller) ReInput.s_LastActive = null;
            ReInput.Raise(false);
        }

        /// <summary>Presses a button action of a player on the controller (default: the player's first joystick, else
        /// the keyboard), which becomes the last active one. It reads as down in the next frame, even if released before.</summary>
        public static void Press(int playerId, string action, Controller controller = null) { Set(playerId, action, 1f, true, controller); }
        public static void Release(int playerId, string action, Controller controller = null) { Set(playerId, action, 0f, true, controller); }

        /// <summary>Press and release: down during the next frame, up in the one after.</summary>
        public static void Tap(int playerId, string action, Controller controller = null)
        {
            Press(playerId, action, controller);
            Release(playerId, action, controller);
        }

        public static void SetAxis(int playerId, string action, float value, Controller controller = null)
        {
            Set(playerId, action, value, false, controller);
        }

        static void Set(int playerId, string action, float value, bool button, Controller controller)
        {
            Player p = ReInput.players.GetPlayer(playerId);
            controller = controller ?? p.m_Controllers.OfType<Joystick>().FirstOrDefault() ?? (Controller)ReInput.s_Keyboard;
            p.Set(action, value, button, controller);
            ReInput.s_LastActive = controller;
        }

        public static float VibrationLevel(Joystick joystick, int motor) { return joystick.m_Level[motor]; }


        /// <summary>Whether the player's maps of that category and layout were last set enabled by SetMapsEnabled.</summary>
        public static bool IsLayoutEnabled(int playerId, string category, string layout)
        {
            return ReInput.players.GetPlayer(playerId).controllers.maps.m_Layouts.TryGetValue(category + "/" + layout, out bool on) && on;
        }

        static void Sample()
        {
            ReInput.s_Keyboard.m_Changed = false;
            foreach (Controller c in ReInput.s_Controllers) c.m_Changed = false;
            foreach (Player p in ReInput.s_Players) p.Sample();
            foreach (Joystick j in ReInput.s_Controllers.OfType<Joystick>()) j.Tick(Time.unscaledDeltaTime);
        }

        public static void Reset()
        {
            ReInput.Reset();
            s_NextId = 0;
        }
    }
}
