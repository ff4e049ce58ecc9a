using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour
{
    private bool muted;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnMuteClicked()
    {
        // Flipped before the sprite is chosen, so the first click shows SoundOff.
        muted = !muted;
        // This icon follows only clicks on this button.
        FindObjectOfType<AudioManager>().Mute();
        GameObject.Find("MuteButton").GetComponent<Image>().sprite = Resources.Load<Sprite>((muted) ? "Artwork/OptionsButtons/Button_SoundOff" : "Artwork/OptionsButtons/Button_SoundOn");
    }
}
