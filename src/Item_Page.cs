/*
 * Turns a drag on a page item into a page turn: drag deltas are summed while pressed, and on
 * release a horizontal total beyond five units sends PageScroll to the controller found at start,
 * Right for a positive total and Left for a negative one.
 */
using UnityEngine;
using DataModels;

public class Item_Page : MonoBehaviour {



    private GameObject page_scroll;
    private bool mIsDragging = false;
    private Vector2 delta = Vector2.zero;
	
	void Start ()
    {
        page_scroll = GameObject.Find("PageViews/Camera_PageViews/Anchor_Pages/Panel_Page_Controller");
        
	}

    void OnDrag(Vector2 delta)
    {
        if (this.enabled && UICamera.currentTouchID > -2)
        {
            // The first drag event only marks dragging, and its delta is not added.
            if (!mIsDragging)
            {
                mIsDragging = true;
            }
            else
            {
                this.delta += delta;
            }
        }
    }



    void OnPress(bool isPressed)
    {
        if (this.enabled)
        {
            mIsDragging = false;
            if (!isPressed)
            {
                if (Mathf.Abs(delta.x) > 5.0f && page_scroll)
                {
                    page_scroll.SendMessage("PageScroll", delta.x > 0 ? PageScrolling.Right : PageScrolling.Left, SendMessageOptions.RequireReceiver);
                }
                delta = Vector2.zero;
            }
        }

    }

}
