/*
 * Collects the child touchpad and joystick and exposes them through GetTPad and GetJStick, and
 * raises four button delegates. The On* methods can be called by UI buttons; Update also calls
 * them from the Fire1, Fire2 and Fire3 buttons and, on desktop, from the mouse. A delegate left
 * null is skipped, so a button with no handler does nothing.
 */
using UnityEngine;

namespace UnityEngine
{
    public class DZVirtGamePad : MonoBehaviour {

        /// <summary>
        /// Each Awake overwrites this, so the last one created wins.
        /// </summary>
        public static DZVirtGamePad inst = null;
        UITouchPad touchpad;
        UIJoistick joystick;

        public delegate void  BtnEvent();

        public BtnEvent aBtnDown;
        public BtnEvent aBtnUp;
        public BtnEvent bBtnClick;
        public BtnEvent xBtnClick;


        void Awake()
        {
            inst = this;
            touchpad = transform.GetComponentInChildren<UITouchPad>();
            joystick = transform.GetComponentInChildren<UIJoistick>();
            if (IsWinPlatform())
            {
            }
        }



        public static bool IsWinPlatform()
        {
           
            // Returns true for the Windows and macOS editor, player and web-player platforms; the
            // non-short-circuit | gives the same result as ||.
            if (Application.platform == RuntimePlatform.WindowsEditor
               | Application.platform == RuntimePlatform.WindowsPlayer
               | Application.platform == RuntimePlatform.WindowsWebPlayer
               | Application.platform == RuntimePlatform.OSXDashboardPlayer
               | Application.platform == RuntimePlatform.OSXEditor
               | Application.platform == RuntimePlatform.OSXPlayer
               | Application.platform == RuntimePlatform.OSXWebPlayer
               ) return true;


            return false;
        }

        public UIJoistick GetJStick()
        {
            return joystick;
        }

        public UITouchPad GetTPad()
        {
            return touchpad;
        }
    




        public void OnABtnDown()
        {
            
            if(aBtnDown!=null) aBtnDown();
        }

        public void OnABtnUp()
        {
           
            if (aBtnUp != null) aBtnUp();
           
        }


        public void OnBBtnClick()
        {
          
            if (bBtnClick != null) bBtnClick();
        }

        public void OnXBtnClick()
        {
           
            if (xBtnClick != null) xBtnClick();
        }


        private void Update()
        {
            // Fire1 drives A down and up; Fire2 and Fire3 raise B and X on press only.
            if (Input.GetButtonDown("Fire1")) OnABtnDown();
            if (Input.GetButtonUp("Fire1")) OnABtnUp();
            if (Input.GetButtonDown("Fire2")) OnBBtnClick();
            if (Input.GetButtonDown("Fire3")) OnXBtnClick();

            if(IsWinPlatform())
            {
                // Where Fire1 is also bound to the left mouse button, its click has raised A already.
                if (Input.GetMouseButtonDown(0) && !Input.GetButtonDown("Fire1")) OnABtnDown();
                if (Input.GetMouseButtonUp(0) && !Input.GetButtonUp("Fire1")) OnABtnUp();
                // Any nonzero vertical scroll raises X, once for each frame the wheel moves.
                if (Mathf.Abs(Input.mouseScrollDelta.y) > 0) OnXBtnClick();

            }
        }

    }
}
