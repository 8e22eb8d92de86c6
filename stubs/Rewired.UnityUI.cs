// Stand-in for Rewired's Unity UI input module (Rewired.Integration.UnityUI): each frame its playing players'
// UI actions send move, submit and cancel to the EventSystem's selected object.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : BaseInputModule
    {
        public bool allowMouseInput = true;
        public bool allowMouseInputIfTouchSupported = true;
        public int[] RewiredPlayerIds = { 0 };
        public string submitButton = "UISubmit";
        public string cancelButton = "UICancel";
        public string horizontalAxis = "UIHorizontal";
        public string verticalAxis = "UIVertical";

        /// <summary>Sends one move per press of an axis action past 0.5 (the selected Selectable navigates to its
        /// neighbour unless it uses the move); otherwise submit, then cancel, on their presses.</summary>
        public override void Process()
        {
            EventSystem es = EventSystem.current;
            if (es == null) return;
            bool submit = false, cancel = false;
            MoveDirection dir = MoveDirection.None;
            foreach (int id in RewiredPlayerIds)
            {
                Player p = ReInput.players.GetPlayer(id);
                if (!p.isPlaying) continue;
                submit |= p.GetButtonDown(submitButton);
                cancel |= p.GetButtonDown(cancelButton);
                float x = p.GetAxis(horizontalAxis), y = p.GetAxis(verticalAxis);
                bool nx = Mathf.Abs(x) > 0.5f && Mathf.Abs(p.GetAxisPrev(horizontalAxis)) <= 0.5f;
                bool ny = Mathf.Abs(y) > 0.5f && Mathf.Abs(p.GetAxisPrev(verticalAxis)) <= 0.5f;
                if (nx && (!ny || Mathf.Abs(x) > Mathf.Abs(y))) dir = x > 0f ? MoveDirection.Right : MoveDirection.Left;
                else if (ny) dir = y > 0f ? MoveDirection.Up : MoveDirection.Down;
            }
            if (dir != MoveDirection.None)
            {
                var move = new AxisEventData(es) { moveDir = dir, currentInputModule = this };
                EventSystem.Execute<IMoveHandler>(es.currentSelectedGameObject, h => h.OnMove(move));
                return;
            }
            var data = new BaseEventData(es) { currentInputModule = this };
            if (submit) EventSystem.Execute<ISubmitHandler>(es.currentSelectedGameObject, h => h.OnSubmit(data));
            if (cancel) EventSystem.Execute<ICancelHandler>(es.currentSelectedGameObject, h => h.OnCancel(data));
        }
    }
}
