/*
 * Turns finger drags inside this rect's anchor area into per-frame movement values, read through
 * GetVAxis and GetHAxis. On the platforms DZVirtGamePad.IsWinPlatform accepts it reads mouse
 * movement instead and skips touches. del_action fires on Space there, otherwise on the Jump
 * button, and through OnClick on a double click. The values are frame deltas, not positions, so
 * they drop to zero as soon as the finger stops moving.
 */
using UnityEngine;

public class UITouchPad : MonoBehaviour
{

    public delegate void DoAction();
    /// <summary>
    /// float.MinValue keeps the first click from counting as the second half of a pair.
    /// </summary>
    float last_click_time = float.MinValue;

    #region public members;    
    public DoAction del_action;
    #endregion;


    private int cur_finger_id;
    private Vector2 prev_pos;

    private float vertical_vol;
    private float horizont_vol;

    private Vector2 min;
    private Vector3 max;

    void Start()
    {
        last_click_time = float.MinValue;
        // The area is anchorMin to anchorMax scaled by screen size, taken once in Start, so
        // offsets on the rect and later screen resizes are ignored.
        min.x = GetComponent<RectTransform>().anchorMin.x*Screen.width;
        min.y = GetComponent<RectTransform>().anchorMin.y*Screen.height;
        max.x = GetComponent<RectTransform>().anchorMax.x*Screen.width;
        max.y = GetComponent<RectTransform>().anchorMax.y* Screen.height;
        prev_mouse_pos = Input.mousePosition;
    }

    public void OnClick()
    {
        // Two calls less than 0.3 s apart fire del_action; the reset makes a third quick click
        // start a new pair instead of firing again.
        if (Time.time - last_click_time < 0.3f)
        {
            if(del_action!=null)
                del_action();
            last_click_time = float.MinValue;
        }
        else
            last_click_time = Time.time;
    }

    public float GetVAxis()
    {
        return vertical_vol;
    }

    public float GetHAxis()
    {
        return horizont_vol;
    }

    float sensetive_x = 0.2f;
    float sensetive_y = 0.2f;
    Vector3 prev_mouse_pos;



    void Update()
    {

        if(DZVirtGamePad.IsWinPlatform())
        {
           if(Cursor.visible && GameMenu.Instance.state!=GameMenu.State.Pause)
            {
            }
            // Mouse axes scaled by 5 stand in for the touch deltas.
            vertical_vol = Input.GetAxis("Mouse Y")*5;
            horizont_vol = Input.GetAxis("Mouse X")*5; 
            prev_mouse_pos = Input.mousePosition;

            if(Input.GetKeyDown(KeyCode.Space))
            {
               if(del_action!=null) del_action();
            }


            return;

        }

        if (Input.GetButtonDown("Jump"))
        {
            if(del_action!=null)del_action();
        }

        Vector3 cur_pos = Vector3.zero;

        bool finger_found = cur_finger_id != int.MinValue;

      
        float new_y=0;
        float new_x=0;
      
        if (!finger_found && Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                cur_pos = new Vector3(touch.position.x, touch.position.y, 0);


                // The bounds are strict, so a touch exactly on the edge is not claimed. Setting
                // prev_pos here makes the first delta of a new drag zero.
                if (touch.position.x > min.x)
                    if (touch.position.y > min.y)
                        if (touch.position.x < max.x)
                            if (touch.position.y < max.y)
                            {
                                finger_found = true;
                                cur_finger_id = touch.fingerId;
                                prev_pos = touch.position;
                            }

            }
        }

        if (finger_found)
        {
            finger_found = false;





                   
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.fingerId == cur_finger_id)
                    {
                        // A tracked finger that slides out of the area is released even while
                        // still down, and its movement stops counting.
                        if (touch.position.x > min.x)
                            if (touch.position.y > min.y)
                                if (touch.position.x < max.x)
                                    if (touch.position.y < max.y)
                                    {
                                        finger_found = true;

                                        new_y = (touch.position.y - prev_pos.y);
                                        new_x = (touch.position.x - prev_pos.x);
                                        prev_pos = touch.position;

                                    }
                    }
                }
            }

            if (!finger_found)
            {
                cur_finger_id = int.MinValue;
            }

        }

        if (cur_finger_id == int.MinValue)
        {
            new_y = 0;
            new_x = 0;
        }

        // A finger that moves 30 pixels up in one frame gives 30 × 0.2 = 6; nothing clamps the
        // result.
        vertical_vol = new_y * sensetive_y;
        horizont_vol = new_x * sensetive_x;        
    }
}
