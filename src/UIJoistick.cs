/*
 * Turns one finger held inside a circular screen area into vertical and horizontal values in [-1,
 * 1], read through GetVAxis and GetHAxis. Update claims a finger that lands inside the circle,
 * then follows that finger id until it lifts, even outside the circle. When no finger is tracked,
 * or both values come out zero, the "Vertical" and "Horizontal" input axes are used instead.
 */
using UnityEngine;

public class UIJoistick : MonoBehaviour {

    /// <summary>
    /// int.MinValue means no finger is tracked.
    /// </summary>
    private int cur_finger_id = int.MinValue;
    private Vector3 joystic_pos;
    private float radius;

    private float vertical_vol;
    private float horizont_vol;


    void Start () {
        // The centre and radius are read once here, so later moves or resizes of the rect are not
        // followed.
        joystic_pos = transform.GetComponent<RectTransform>().position;
        radius = transform.GetComponent<RectTransform>().rect.width / 2;
        print(radius);
	}

    public float GetVAxis()
    {
        return vertical_vol;
    }

    public float GetHAxis()
    {
        return horizont_vol;
    }
	
    // Update is called once per frame
    void Update () {
        
        Vector3 cur_pos = Vector3.zero;

        bool finger_found = cur_finger_id != int.MinValue;

        if (!finger_found && Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                cur_pos = new Vector3(touch.position.x, touch.position.y, 0);

                // If several touches land inside, the last one in the list is kept.
                if ((cur_pos - joystic_pos).magnitude < radius)
                {
                    finger_found = true;
                    cur_finger_id = touch.fingerId;
                }
            }
        }

        if (finger_found)
        {
            finger_found = false;

            if (Input.touchCount>0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.fingerId == cur_finger_id)
                    {
                        finger_found = true;

                        cur_pos = new Vector3(touch.position.x, touch.position.y, 0);

                        cur_pos = cur_pos - joystic_pos;
                        // Dividing by the radius gives 1 at the rim; Normalize caps longer offsets
                        // at length 1.
                        cur_pos = cur_pos / radius;

                        if (cur_pos.magnitude>1)
                        {
                            cur_pos.Normalize();
                        }

                        vertical_vol = (cur_pos.y);
                        horizont_vol = cur_pos.x;

                        // A ±0.2 dead zone, then gain 1.5 with clamping: 0.5 gives 0.75, 0.8 gives
                        // 1.2 clamped to 1, 0.15 gives 0, so full output comes at two thirds of
                        // the radius.
                        if (vertical_vol < 0.2f && vertical_vol > -0.2f) vertical_vol = 0;
                        if (horizont_vol < 0.2f && horizont_vol > -0.2f) horizont_vol = 0;

                        vertical_vol *= 1.5f;
                        horizont_vol *= 1.5f;

                        if (vertical_vol > 1) vertical_vol = 1;
                        if (horizont_vol > 1) horizont_vol = 1;
                        if (vertical_vol < -1) vertical_vol = -1;
                        if (horizont_vol < -1) horizont_vol = -1;

                    }
                }
            }

            // The finger lifted, so it is released and a new one can be claimed next frame.
            if (!finger_found)
            {
                cur_finger_id = int.MinValue;
            }     

            

        }      

        if (cur_finger_id == int.MinValue)
        {
            vertical_vol = 0;
            horizont_vol = 0;
        }

        // This also replaces the values while a held finger sits in the dead zone.
        if (vertical_vol == 0 && horizont_vol == 0)
        {
            vertical_vol = Input.GetAxis("Vertical");
            horizont_vol = Input.GetAxis("Horizontal");
        }

    }
}
