/*
 * Clicking starts a sprite fill; once it is full, the code sends a message and loads the loading
 * scene with "Shooting" as its target.
 */
using UnityEngine;
using DataModels;

public class HomeButtonClick : MonoBehaviour
{

    public UISprite FillLoop;

    bool Bool_FillOverEnterGame = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Bool_FillOverEnterGame)
        {
            // At 0.5 per second, an empty fill reaches 1 in about two seconds.
            FillLoop.fillAmount += Time.deltaTime * 0.5f;
            if (FillLoop.fillAmount >= 1)
            {
                // Cleared first so that later frames don't repeat the send and load.
                Bool_FillOverEnterGame = false;
                YumSendCount.YumSendMesg("打开摄像头");
                LoadingSequencerObject.instance.seneName = "Shooting";
                Application.LoadLevel("Loading_Sequencer");
            }
        }
    }
    void OnClick()
    {
        Bool_FillOverEnterGame = true;
    }
}
