/*
 * Wraps Unity touch input and adds a dead zone on movement. exGetTouch copies the raw touch into
 * one shared static struct and widens its 2D vectors to Vector3 with z set to 0. It then zeroes
 * small per-axis deltas and reports a Moved touch with no delta left as Stationary. Because the
 * struct is returned by value, each caller gets its own copy.
 */
using UnityEngine;

namespace Assets.Core.Helper
{
    public static class InputEx
    {
        public struct TouchEx
        {
            public Vector3 deltaPosition;
            public int fingerId;
            public TouchPhase phase;
            public Vector3 position;
            public int tapCount;
        }

        /// <summary>
        /// Reused by every exGetTouch call; keep only the returned copy.
        /// </summary>
        static TouchEx _touchex = new TouchEx();

        /// <summary>
        /// 获取触摸点的个数
        /// </summary>
        /// <returns>
        /// 触摸点的个数
        /// </returns>
        public static int exTouchCount()
        {

            return Input.touchCount;
        }

        public static TouchEx exGetTouch(int index)
        {
            Touch t = Input.GetTouch(index);
            _touchex.deltaPosition.Set(t.deltaPosition.x, t.deltaPosition.y, 0.0f);
            _touchex.fingerId = t.fingerId;
            _touchex.phase = t.phase;
            _touchex.position.Set(t.position.x, t.position.y, 0.0f);
            _touchex.tapCount = t.tapCount;

            //不改手机设备
            if (Mathf.Abs(_touchex.deltaPosition.x) <= 4.0f)
            {
                // On each axis a delta of 4 or less is always dropped, and one up to 6 is dropped
                // only when Screen.width exceeds 900; for example, x 5 is kept at width 800 but
                // zeroed at 1080.
                _touchex.deltaPosition.x = 0.0f;
            }
            else if (Mathf.Abs(_touchex.deltaPosition.x) <= 6.0f && Screen.width > 900)
            {
                _touchex.deltaPosition.x = 0.0f;
            }


            if (Mathf.Abs(_touchex.deltaPosition.y) <= 4.0f)
            {
                _touchex.deltaPosition.y = 0.0f;
            }
            else if (Mathf.Abs(_touchex.deltaPosition.y) <= 6.0f && Screen.width > 900)
            {
                _touchex.deltaPosition.y = 0.0f;
            }


            if (_touchex.phase == TouchPhase.Moved && _touchex.deltaPosition.x == 0 && _touchex.deltaPosition.y == 0)
            {
                _touchex.phase = TouchPhase.Stationary;
            }
            return _touchex;
        }
    }
}
