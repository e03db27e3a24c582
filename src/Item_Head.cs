/*
 * When clicked, sends this item's friend name and the texture of its first child UITexture to the
 * parent's OnHeadItemClicked handler.
 */
using UnityEngine;
using System.Collections;

public class Item_Head : MonoBehaviour {
    //手动设定
    public string Friend_Name;
    public Texture2D Texture_Head;

	
	void Start ()
    {
	}

    void OnClick()
    {

        UITexture profile_texture = this.transform.GetComponentInChildren<UITexture>();
        if (null != profile_texture)
        {
            Texture tex = profile_texture.mainTexture;
            //通过Hastable传两个参数方法，一个头像对象、一个昵称
            //SendMessage的最后一个参数设定为SendMessageOptions.RequireReceiver
            Hashtable data = new Hashtable(2);
            data.Add("friend_name", !string.IsNullOrEmpty(Friend_Name) ? Friend_Name : string.Empty);
            data.Add("profile_texture", tex);
            // Nothing is sent without a texture, and RequireReceiver makes Unity log an error if
            // the parent has no handler.
            if (null != tex)
            {
                this.transform.parent.SendMessage("OnHeadItemClicked", data, SendMessageOptions.RequireReceiver);
            }
       }
    }
}
