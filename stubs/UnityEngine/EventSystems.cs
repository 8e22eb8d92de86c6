// Stand-in for Unity's UnityEngine.EventSystems: the EventSystem keeps the selected object and raises
// OnDeselect/OnSelect on its handlers; each frame the current one lets its input module send submit, cancel and move.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem) { _eventSystem = eventSystem; }

        /// <summary>
        /// Unity reads this from the event system's current input module. Here it is a separate
        /// property that nothing in this file sets, so it stays null on the event data that
        /// SetSelectedGameObject creates.
        /// </summary>
        public BaseInputModule currentInputModule { get; internal set; }

        public GameObject selectedObject
        {
            get { return _eventSystem.currentSelectedGameObject; }
            set { _eventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }

        public MoveDirection moveDir { get; set; }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public abstract void Process();
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        GameObject _selected;

        /// <summary>The first enabled event system; setting it puts that one first.</summary>
        public static EventSystem current
        {
            get { return s_Systems.FirstOrDefault(e => e); }
            set
            {
                if (!s_Systems.Remove(value)) return;
                s_Systems.Insert(0, value);
            }
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() { Engine.ResetHooks += s_Systems.Clear; }

        public GameObject currentSelectedGameObject { get { return _selected; } }
        public bool alreadySelecting { get; private set; }

        void OnEnable() { s_Systems.Add(this); }
        void OnDisable() { s_Systems.Remove(this); }

        void Update()
        {
            if (current != this) return;
            // Unity picks and switches the module through IsModuleSupported, ShouldActivateModule
            // and tick calls. This stub just runs Process every frame on the first active and
            // enabled module on the same object.
            BaseInputModule module = GetComponents<BaseInputModule>().FirstOrDefault(m => m.isActiveAndEnabled);
            if (module != null) module.Process();
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == _selected) return;
            alreadySelecting = true;
            try
            {
                Execute<IDeselectHandler>(_selected, h => h.OnDeselect(pointer));
                _selected = selected;
                Execute<ISelectHandler>(_selected, h => h.OnSelect(pointer));
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        /// <summary>Calls every active and enabled component of the object that implements T; returns whether any did.</summary>
        internal static bool Execute<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (T h in target.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
            return any;
        }
    }
}
