/*
 * Events for drag start, drag move with its delta, drag end with elapsed time, tap begin, tap and
 * right click, all raised from Update.
 */
using System;
using UnityEngine;

namespace MeldeTroLib
{
    public interface IMultitouchGestureService
    {
        event Action<Vector2> OnStartDrag;
        event Action<Vector2, Vector2> OnDrag;
        event Action<Vector2, Vector2, float> OnStopDrag;
        event Action<Vector2> OnTapBegin;
        event Action<Vector2> OnTap;
        event Action OnRightClick;
        void Update();
    }
}
