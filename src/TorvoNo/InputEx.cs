/*
 * Tells whether a press that begins this frame, by left mouse button or first touch, lands on an
 * EventSystem UI object; on any other frame it returns false. It needs EventSystem.current to be
 * set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TorvoNo
{
    public class InputEx
    {
        /// <summary>
        /// 按下时，是否在UI元素上点击
        /// </summary>
        /// <returns>在UI元素上返回true，否则返回false</returns>
        public static bool IsMouseDownOnGui()
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

    }

}
