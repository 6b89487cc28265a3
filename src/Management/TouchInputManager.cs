/*
 * Tracks pointer and two-finger input state behind read-only properties of a single shared
 * instance. One helper tests whether the position lies in a small square around a cached point.
 * Another turns the change in distance between two touches into a step of -1, 0 or 1.
 */
using UnityEngine;
using System;

namespace Selnotor.Ghostcontrol.Management
{
    public class TouchInputManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance whose Start runs, and left unchanged by later instances. It is
        /// null until then.
        /// </summary>
        private static TouchInputManager instance = null;
        public static TouchInputManager Instance
        {
            get { return instance; }
        }

        Vector2 posCache = Vector2.zero;
        Vector2 position  = Vector2.zero;
        Vector2 secondPosition = Vector2.zero;
        public int PixelCalcSize = 10;
        /// <summary>
        /// Used as a divisor in CalcScrollDelta, so a value of 0 throws DivideByZeroException.
        /// </summary>
        public int WheelMinDistance = 50;


        /// <summary>
        /// dltPos is the finger distance at the last accepted step, and delta is the latest step.
        /// </summary>
        int dltPos;
        int delta;

        public Vector2 Position
        {
            get { return position; }
        }

        bool down = false;
        public bool Down
        {
            get { return down; }
        }

        bool click = false;
        public bool Click
        {
            get { return click; }
        }

        bool doubleClick = false;
        public bool DoubleClick
        {
            get { return doubleClick; }
        }

        bool up = false;
        public bool Up
        {
            get { return up; }
        }

        bool moved = false;
        public bool Moved
        {
            get { return moved; }
        }

        bool scroll = false;
        public bool Scroll
        {
            get { return scroll; }
        }

        public int Delta
        {
            get { return delta; }
        }

        void Start()
        {
            if (instance == null)
            {
                instance = this;
            }
            Debug.Log("starting touch input manager");
        }

        void OnEnable()
        {
            
        }

        // Update is called once per frame
        void Update()
        {         
        }


        bool CalcDblClick()
        {
            // A square of side PixelCalcSize centred on posCache. Integer halving means a size of
            // 10 gives a reach of 5 pixels each way.
            var rect = new Rect(posCache.x - PixelCalcSize / 2, posCache.y - PixelCalcSize / 2, PixelCalcSize, PixelCalcSize);
            return rect.Contains(position);
        }

        void CalcScrollDelta(Vector2 first, Vector2 second)
        {
            Debug.Log("inital length " + dltPos);
            delta = (int) (first - second).magnitude;
            Debug.Log("native length " + delta);

            if (delta < 0)
                delta *= -1;

            // Measures the change against the last baseline. Integer division truncates toward
            // zero, so a change smaller than WheelMinDistance in either direction gives 0. With a
            // baseline of 200, a distance of 260 gives 60/50 = 1, while 170 gives -30/50 = 0.
            delta -= dltPos;
            Debug.Log("normalized length " + delta);
            delta /= WheelMinDistance;


            // The positions and baseline only move when a step is taken, so small movements add up
            // until they pass WheelMinDistance.
            if (delta != 0)
            {
                delta = Mathf.Clamp(delta, -1, 1);

                position = first;
                secondPosition = second;

                dltPos = (int)(position - secondPosition).magnitude;
                if (dltPos < 0)
                    dltPos *= -1;
            }
        }
    }
}
